using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Flexivert.UI
{
    /// <summary>
    /// One entry that can go on a toolbar: a system command, a plug-in action or a script.
    /// </summary>
    public interface IToolButton
    {
        /// <summary>
        /// The name toolbars.xml keeps the entry by.
        /// </summary>
        string Name { get; }
        string DisplayName { get; }
        string Type { get; }
        Image Image { get; }
        ActionCategories Category { get; }
        ToolStripItem Create();
        IToolButton Clone();
    }

    /// <summary>
    /// Which panel of the window's ToolStripContainer a toolbar sits in.
    /// </summary>
    public enum ToolStripPanes
    {
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>
    /// Orders entries by the name they show.
    /// </summary>
    public class ToolButtonNameComparer : IComparer<IToolButton>
    {
        public int Compare(IToolButton x, IToolButton y)
        {
            return string.Compare(x.DisplayName, y.DisplayName, StringComparison.CurrentCultureIgnoreCase);
        }
    }

    /// <summary>
    /// A toolbar and its entries. Once rendered, its place and visibility are those of its strip.
    /// </summary>
    public class Toolbar
    {
        readonly string name;
        readonly List<IToolButton> items = new List<IToolButton>();
        ToolStripPanes pane;
        Point location;
        bool visible = true;
        ToolStrip strip;
        ToolStripContainer container;

        public Toolbar(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public List<IToolButton> Items
        {
            get { return items; }
        }

        public ToolStripPanes Pane
        {
            get
            {
                if (strip != null && container != null)
                {
                    if (strip.Parent == container.BottomToolStripPanel) return ToolStripPanes.Bottom;
                    if (strip.Parent == container.LeftToolStripPanel) return ToolStripPanes.Left;
                    if (strip.Parent == container.RightToolStripPanel) return ToolStripPanes.Right;
                    if (strip.Parent == container.TopToolStripPanel) return ToolStripPanes.Top;
                }
                return pane;
            }
            set { pane = value; }
        }

        public Point Location
        {
            get { return strip != null && strip.Parent != null ? strip.Location : location; }
            set { location = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (strip != null) strip.Visible = value;
            }
        }

        /// <summary>
        /// Makes the strip for this toolbar in its pane of container, replacing an earlier one.
        /// </summary>
        internal void Render(ToolStripContainer container)
        {
            if (strip != null)
            {
                location = Location;
                pane = Pane;
                strip.Dispose();
            }
            this.container = container;
            strip = new ToolStrip();
            strip.Name = strip.Text = name;
            foreach (IToolButton item in items)
            {
                strip.Items.Add(item.Create());
            }
            ToolStripPanel panel = pane == ToolStripPanes.Bottom ? container.BottomToolStripPanel :
                pane == ToolStripPanes.Left ? container.LeftToolStripPanel :
                pane == ToolStripPanes.Right ? container.RightToolStripPanel : container.TopToolStripPanel;
            // Mono's panel ignores the point and puts its strips in rows, one after another; a strip
            // that is shown as it joins is then put back where it was made.
            strip.Visible = false;
            panel.Join(strip, location);
            // The strip's place is kept as it changes, since it is gone from its panel at exit.
            EventHandler keepPlace = delegate
            {
                if (strip.Parent != null && strip.Parent.Visible)
                {
                    location = strip.Location;
                    pane = Pane;
                }
            };
            keepPlace(strip, EventArgs.Empty);
            strip.LocationChanged += keepPlace;
            strip.Visible = visible;
            // Only the user's showing and hiding counts, not the window's own.
            strip.VisibleChanged += delegate
            {
                if (strip.Parent != null && strip.Parent.Visible) visible = strip.Visible;
            };
        }
    }

    public class ToolbarManager
    {
        readonly List<Toolbar> items = new List<Toolbar>();

        public List<Toolbar> Items
        {
            get { return items; }
        }

        public void AddToolBar(Toolbar tb)
        {
            items.Add(tb);
        }

        /// <summary>
        /// Puts every toolbar into its panel of the container, anew each time.
        /// </summary>
        public void RenderToolStrip(ToolStripContainer container)
        {
            foreach (Toolbar tb in items)
            {
                tb.Render(container);
            }
        }
    }
}
