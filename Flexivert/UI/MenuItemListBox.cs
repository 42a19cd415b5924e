/*
 * A drawn list of IToolButton items. Each 24-pixel row has a 24-pixel icon column followed by the
 * display name. Pressing the mouse starts a drag of the selected item as a copy. Items must
 * implement IToolButton, because both OnDrawItem and SelectedItem cast to it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Flexivert.UI
{
    public class MenuItemListBox : ListBox
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides switching to owner drawing, this hooks the MouseDown handler that starts
        /// dragging.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.DrawMode = DrawMode.OwnerDrawVariable;

            this.MouseDown += new MouseEventHandler(MenuItemList_MouseDown);
            this.ResumeLayout(false);
        }

        public MenuItemListBox() : base()
        {
            InitializeComponent();
        }

        public MenuItemListBox(IContainer container) : base()
        {
            container.Add(this);
            InitializeComponent();
        }

        //items are 24 pix tall
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            e.ItemHeight = 24;
        }

        private static SolidBrush selBrush = new SolidBrush(Color.FromArgb(196, 225, 255));
        private static Pen selBorderPen = new Pen(new SolidBrush(Color.FromArgb(51, 153, 255)));

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            Graphics g = e.Graphics;

            if ((e.State & DrawItemState.Selected) != 0)
            {
                // Width and height are reduced by one because DrawRectangle covers one pixel
                // beyond them, and the border would otherwise be clipped on the right and bottom.
                g.FillRectangle(selBrush, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - 1, e.Bounds.Height - 1);
                g.DrawRectangle(selBorderPen, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - 1, e.Bounds.Height - 1);
            }
            else
            {
                // A 24-pixel strip in the menu-bar colour forms the icon column, and the rest of
                // the row uses the window colour.
                g.FillRectangle(SystemBrushes.MenuBar, e.Bounds.Left, e.Bounds.Top, 24, e.Bounds.Height);
                g.FillRectangle(SystemBrushes.Window, e.Bounds.Left + 24, e.Bounds.Top, e.Bounds.Width - 24, e.Bounds.Height);
            }

            if (e.Index >= 0 && Items.Count > 0)
            {
                IToolButton item = (IToolButton)Items[e.Index];
                g.DrawString(item.DisplayName, SystemFonts.MenuFont, SystemBrushes.MenuText, e.Bounds.Left + 32, e.Bounds.Top + 4);
                // The icon is scaled to 16 by 16 and placed 4 pixels inside the icon column, and
                // the text starts at 32.
                if (item.Image != null) g.DrawImage(item.Image, e.Bounds.Left + 4, e.Bounds.Top + 4, 16, 16);
            }
        }

        /// <summary>
        /// This hides the base property so callers get a typed IToolButton, or null when nothing is
        /// selected.
        /// </summary>
        public new IToolButton SelectedItem
        {
            get
            {
                if (base.SelectedItem == null) return null;
                return (IToolButton)base.SelectedItem;
            }
        }

        private bool autoDrag = true;

        /// <summary>
        /// These attributes show the property in the designer's property grid under Misc.
        /// </summary>
        [Category("Misc"),
        Description("Enables dragging for list items."),
        Browsable(true)]
        public bool AutoDragItems
        {
            get { return autoDrag; }
            set { autoDrag = value; }
        }

        private void MenuItemList_MouseDown(object sender, MouseEventArgs e)
        {
            if (SelectedItem != null && autoDrag)
            {
                // The dragged data is the IToolButton object itself. DoDragDrop does not return
                // until the drop ends or is cancelled.
                DoDragDrop(SelectedItem, DragDropEffects.Copy);
            }
        }
    }
}
