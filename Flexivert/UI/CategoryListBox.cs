/*
 * A list box that draws each row itself at a fixed 24-pixel height. Selected rows get the
 * faded_back image as their background, and other rows get the button-face colour. The item text
 * is inset 16 pixels. Both constructors call InitializeComponent, which sets OwnerDrawVariable so
 * that OnMeasureItem and OnDrawItem are called.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Flexivert.UI
{
    public class CategoryListBox : ListBox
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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.DrawMode = DrawMode.OwnerDrawVariable;
            this.ResumeLayout(false);
        }

        public CategoryListBox()
            : base()
        {
            InitializeComponent();
        }

        public CategoryListBox(IContainer container)
            : base()
        {
            // Adding the box to the container ties its disposal to that container.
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
                // The image is drawn at its own size from the row's top-left corner and is not
                // scaled to the bounds.
                g.DrawImage(Properties.Resources.faded_back,
                    e.Bounds.Left, e.Bounds.Top);
            }
            else
            {
                g.FillRectangle(SystemBrushes.ButtonFace,
                    e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);
            }

            // Index is -1 when there is no item to draw, and then only the background is painted.
            if (e.Index >= 0)
            {
                // If there are no items but the index is valid, the control's Text is drawn
                // instead.
                if (Items.Count > 0)
                        g.DrawString(Items[e.Index].ToString(), SystemFonts.MenuFont, SystemBrushes.MenuText,
                            e.Bounds.Left + 16, e.Bounds.Top + 4);
                else g.DrawString(this.Text, SystemFonts.MenuFont, SystemBrushes.MenuText,
                    e.Bounds.Left + 16, e.Bounds.Top + 4);
            }
        }
    }
}
