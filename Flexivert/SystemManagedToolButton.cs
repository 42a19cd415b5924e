/*
 * Represents the built-in toolbar actions, each identified by a fixed name string such as "save"
 * or "-". The name selects the caption, icon and the ToolStripItem that Create builds, wired to
 * FlexivertMain handlers. Buttons whose enabled or checked state varies subscribe to
 * FlexivertMain.ButtonStateChanged and update the item most recently made by Create. Clone gives
 * each toolbar copy its own instance, so each copy keeps its own item and subscription.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Flexivert.UI;
using Flexivert.Event;
using System.Drawing;

namespace Flexivert
{
    class SystemManagedToolButton : IToolButton
    {
        /// <summary>
        /// Holds only the latest ToolStripItem from Create; the state handlers act on this one.
        /// </summary>
        ToolStripItem item;
        string name;
        /// <summary>
        /// Tracks whether the pause icon should show Resume instead of Pause.
        /// </summary>
        bool pauseActive = false;

        public SystemManagedToolButton(string n)
        {
            name = n;
        }

        #region IToolButton Members

        public string Name
        {
            get { return name; }
        }

        public string DisplayName
        {
            get 
            {
                // "print" has a caption here, but Create builds no item for it.
                switch (name)
                {
                    case "new": return "New";
                    case "open": return "Open";
                    case "save": return "Save";
                    case "compile": return "Compile";
                    case "print": return "Print";
                    case "ga_pause": return "Pause/Resume";
                    case "ga_nopause": return "No pausing";
                    case "-": return "Separator";
                }
                return null;
            }
        }

        public string Type
        {
            get
            {
                // Written as the button type by SaveToolbars.
                return "system";
            }
        }

        public Image Image
        {
            get
            {
              
                switch (name)
                {
                    case "new" : return Images.NewDocument;
                    case "open": return Images.OpenDocument;
                    case "save": return Images.SaveDocument;
                    case "compile": return Images.Play;
                    // Depends on pauseActive, so this image changes after each pause-state
                    // notification.
                    case "ga_pause": return pauseActive ? Images.Resume : Images.Pause;
                    case "ga_nopause": return Images.NoPausing;
                    case "-": return Images.Separator;
                }
                return null;
            }
        }


        public ActionCategories Category
        {
            // Every built-in button is Basic, matching where BuildActionList places them.
            get { return ActionCategories.Basic; }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Subscribed only when Create builds the "save" item, so item is set before this can run.
        /// </summary>
        public void fvm_ButtonStateChanged_save(ApplicationButtonState state)
        {
            item.Enabled = state.SaveEnabled;
        }

        public void fvm_ButtonStateChanged_compile(ApplicationButtonState state)
        {
            item.Enabled = state.CompileEnabled;
        }

        /// <summary>
        /// Sets pauseActive before reading Image so that the swapped icon matches the new state.
        /// </summary>
        public void fvm_ButtonStateChanged_pause(ApplicationButtonState state)
        {
            pauseActive = state.PauseActive;
            item.Enabled = state.PauseEnabled;
            item.Image = this.Image;
        }

        /// <summary>
        /// The cast on the next line holds because Create builds a ToolStripButton for
        /// "ga_nopause".
        /// </summary>
        public void fvm_ButtonStateChanged_nopause(ApplicationButtonState state)
        {
            item.Enabled = state.NoPauseEnabled;
            ((ToolStripButton)item).Checked = state.NoPauseChecked;
        }

        #endregion

        #region IToolButton Members


        /// <summary>
        /// Builds a new ToolStripItem on each call and subscribes this instance, once, to
        /// ButtonStateChanged for state-driven buttons. An unknown name leaves item unassigned here
        /// and fails at the DisplayStyle line.
        /// </summary>
        public ToolStripItem Create()
        {
            string text = DisplayName;

            switch (name)
            {
                case "new":
                    item = new ToolStripSplitButton(text, Images.NewDocument);
                    ((ToolStripSplitButton)item).DropDownItems.AddRange(new ToolStripItem[]{
                        new ToolStripMenuItem("UndirectedGraph", Images.NewUndirectedGraph, ApplicationCore.FlexivertMain.undirectedGraphToolStripMenuItem_Click),
                        new ToolStripMenuItem("DirectedGraph", Images.NewDirectedGraph, ApplicationCore.FlexivertMain.directedGraphToolStripMenuItem_Click)
                    });
                    // Index 0 is the undirected entry and index 1 the directed one, as added just
                    // above.
                    if (ApplicationCore.Settings.UndirectedDefault)
                    {
                        ((ToolStripSplitButton)item).DefaultItem = ((ToolStripSplitButton)item).DropDownItems[0];
                    }
                    else
                    {
                        ((ToolStripSplitButton)item).DefaultItem = ((ToolStripSplitButton)item).DropDownItems[1];
                    }
                    // Mono's split button raises ButtonClick without clicking its DefaultItem, as .NET's does.
                    if (System.Type.GetType("Mono.Runtime") != null)
                    {
                        ((ToolStripSplitButton)item).ButtonClick += delegate { ApplicationCore.FlexivertMain.CreateGraph(ApplicationCore.Settings.UndirectedDefault ? GraphTypes.Undirected : GraphTypes.Directed); };
                    }
                    break;
                case "open":
                    item = new ToolStripButton(text, Images.OpenDocument, new EventHandler(ApplicationCore.FlexivertMain.OpenFile));
                    break;
                case "save":
                    item = new ToolStripButton(text, Images.SaveDocument, new EventHandler(ApplicationCore.FlexivertMain.saveToolStripMenuItem_Click));
                    // Removing first uses delegate equality, which compares the same target and
                    // method, so repeated Create calls leave exactly one subscription per
                    // instance.
                    ApplicationCore.FlexivertMain.ButtonStateChanged -= new ApplicationButtonStateHandler(fvm_ButtonStateChanged_save);
                    ApplicationCore.FlexivertMain.ButtonStateChanged += new ApplicationButtonStateHandler(fvm_ButtonStateChanged_save);
                    break;
                case "compile":
                    item = new ToolStripButton(text, Images.Play, new EventHandler(ApplicationCore.FlexivertMain.mnuCompile_Click));
                    ApplicationCore.FlexivertMain.ButtonStateChanged -= new ApplicationButtonStateHandler(fvm_ButtonStateChanged_compile);
                    ApplicationCore.FlexivertMain.ButtonStateChanged += new ApplicationButtonStateHandler(fvm_ButtonStateChanged_compile);
                    break;
                case "ga_pause":
                    item = new ToolStripButton(text, Images.Pause, new EventHandler(ApplicationCore.FlexivertMain.btnPause_Click));
                    ApplicationCore.FlexivertMain.ButtonStateChanged -= new ApplicationButtonStateHandler(fvm_ButtonStateChanged_pause);
                    ApplicationCore.FlexivertMain.ButtonStateChanged += new ApplicationButtonStateHandler(fvm_ButtonStateChanged_pause);
                    break;
                case "ga_nopause":
                    item = new ToolStripButton(text, Images.NoPausing, new EventHandler(ApplicationCore.FlexivertMain.btnNoPause_Click));
                    ApplicationCore.FlexivertMain.ButtonStateChanged -= new ApplicationButtonStateHandler(fvm_ButtonStateChanged_nopause);
                    ApplicationCore.FlexivertMain.ButtonStateChanged += new ApplicationButtonStateHandler(fvm_ButtonStateChanged_nopause);
                    break;
                case "-":
                    // The separator returns before the image-only style is set.
                    item = new ToolStripSeparator();
                    return item;
            }

            item.DisplayStyle = ToolStripItemDisplayStyle.Image;
            return item;
        }

        /// <summary>
        /// Gives a shorter label than DisplayName for "ga_pause", and returns null for any name not
        /// listed.
        /// </summary>
        public override string ToString()
        {
            switch (name)
            {
                case "new": return "New";
                case "open": return "Open";
                case "save": return "Save";
                case "compile": return "Compile";
                case "ga_pause": return "Pause";
                case "ga_resume": return "Resume";
                case "ga_nopause": return "No pausing";
                case "-": return "Separator";
            }
            return null;
        }

        /// <summary>
        /// Copies only the name. The clone has no item until its own Create runs, and its pause
        /// state starts false.
        /// </summary>
        public IToolButton Clone()
        {
            return new SystemManagedToolButton(name);
        }

        #endregion
    }
}
