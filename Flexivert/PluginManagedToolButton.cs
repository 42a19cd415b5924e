/*
 * Turns a plugin's toolbar action into a tool button. The name, label, image and category are read
 * from the wrapped action each time they are asked for. Create builds a ToolStripButton that runs
 * the action against the main window when clicked, and Clone wraps the same action object again.
 */
using System;
using Flexivert.UI;
using Flexivert.Plugins;
using System.Drawing;
using System.Windows.Forms;

namespace Flexivert
{
    class PluginManagedToolButton : IToolButton
    {
        private IToolbarAction action;

        public PluginManagedToolButton(IToolbarAction a)
        {
            action = a;
        }

        public string Name
        {
            // The full type name of the action is used as the key, so two wrappers around actions
            // of the same type report the same Name.
            get { return action.GetType().FullName; }
        }

        public string DisplayName
        {
            // The cast requires the action to also implement IFlexivertPlugin, or an
            // InvalidCastException is thrown here and in ToString.
            get { return ((IFlexivertPlugin)action).DisplayName; }
        }

        public string Type
        {
            get { return "plugin"; }
        }

        public Image Image
        {
            get { return action.DisplayImage; }
        }

        public ActionCategories Category
        {
            get { return action.Category; }
        }

        private void action_Perform(Object sender, EventArgs args)
        {
            action.Perform(ApplicationCore.FlexivertMain);
        }

        public ToolStripItem Create()
        {
            ToolStripButton button = new ToolStripButton(this.DisplayName, this.Image, action_Perform);
            // When the plugin supplies no image, the button falls back to the default image for
            // the action's category.
            if (button.Image == null) button.Image = Images.GetDefaultImage(action.Category);
            // The button shows only its image, so the display name passed as text is not drawn on
            // the toolbar.
            button.DisplayStyle = ToolStripItemDisplayStyle.Image;
            return button;
        }

        public override string ToString()
        {
            return ((IFlexivertPlugin)action).DisplayName;
        }

        public IToolButton Clone()
        {
            return new PluginManagedToolButton(action);
        }
    }
}
