// Stand-in for AIMS.Libraries.Forms.Docking, the docking library the main window is built on (it
// cannot be had): a small docking container with only the members the program calls. Documents
// are tabs in the middle, tool windows are tabs docked to a side, a floating window is a form of
// its own, and an auto-hidden window is shown docked to its side.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AIMS.Libraries.Forms.Docking
{
    public enum DockState
    {
        Unknown,
        Float,
        DockTopAutoHide,
        DockLeftAutoHide,
        DockBottomAutoHide,
        DockRightAutoHide,
        Document,
        DockTop,
        DockLeft,
        DockBottom,
        DockRight
    }

    [Flags]
    public enum DockAreas
    {
        Float = 1,
        DockLeft = 2,
        DockRight = 4,
        DockTop = 8,
        DockBottom = 16,
        Document = 32
    }

    public enum DocumentStyles
    {
        DockingMdi,
        DockingWindow,
        DockingSdi
    }

    public interface IDockableWindow
    {
        string TabText { get; }
        DockState DockState { get; set; }
    }

    /// <summary>
    /// The tabs a window is shown in; setting ActiveContent brings that window to the front.
    /// </summary>
    public class DockPane
    {
        readonly DockableWindow window;

        internal DockPane(DockableWindow window)
        {
            this.window = window;
        }

        public IDockableWindow ActiveContent
        {
            get { return window.Container == null ? null : window.Container.ActiveContent; }
            set { ((DockableWindow)value).Activate(); }
        }
    }

    /// <summary>
    /// A form shown inside a DockContainer, or floating on its own.
    /// </summary>
    public class DockableWindow : Form, IDockableWindow
    {
        DockAreas areas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop |
            DockAreas.DockBottom | DockAreas.Document;
        DockState state = DockState.Unknown;
        string tabText;
        internal DockContainer Container;
        internal TabPage Tab;

        public DockableWindow()
        {
            Enter += delegate { if (Container != null) Container.SetActive(this); };
            Activated += delegate { if (Container != null) Container.SetActive(this); };
            FormClosed += delegate { if (Container != null) Container.Remove(this); };
        }

        public DockAreas DockableAreas
        {
            get { return areas; }
            set { areas = value; }
        }

        public string TabText
        {
            get { return tabText ?? Text; }
            set
            {
                tabText = value;
                if (Tab != null) Tab.Text = TabText;
            }
        }

        /// <summary>
        /// The container the window was shown in.
        /// </summary>
        public DockContainer DockPanel
        {
            get { return Container; }
        }

        public DockPane Pane
        {
            get { return new DockPane(this); }
        }

        public DockState DockState
        {
            get { return state; }
            set
            {
                if (Container != null && value != state)
                    Container.Place(this, value);
                state = value;
            }
        }

        public void Show(DockContainer container, DockState dockState)
        {
            if (Container != container || state != dockState)
            {
                Container = container;
                state = dockState;
                container.Place(this, dockState);
            }
            Activate();
        }

        /// <summary>
        /// Brings the window's tab to the front and makes it the container's active content.
        /// </summary>
        public new void Activate()
        {
            if (Tab != null)
                ((TabControl)Tab.Parent).SelectedTab = Tab;
            if (TopLevel)
                base.Activate();
            if (Container != null)
                Container.SetActive(this);
        }

        /// <summary>
        /// Mono keeps a window's old handle when it moves between floating and docked: a new one
        /// makes it show in its new place.
        /// </summary>
        internal void Recreate()
        {
            if (IsHandleCreated)
                RecreateHandle();
        }

        /// <summary>
        /// The focus goes on to the window's first control, as it does in a form that is activated.
        /// </summary>
        public new bool Focus()
        {
            Activate();
            return SelectNextControl(null, true, true, true, false) || base.Focus();
        }
    }

    /// <summary>
    /// The docking area: a tab control for documents in the middle and one for each side.
    /// </summary>
    public class DockContainer : Panel, IMessageFilter
    {
        readonly TabControl documents = new TabControl();
        readonly Dictionary<DockStyle, TabControl> sides = new Dictionary<DockStyle, TabControl>();
        IDockableWindow activeContent, activeDocument;
        DocumentStyles style;

        public event EventHandler ActiveContentChanged;
        public event EventHandler ActiveDocumentChanged;

        public DockContainer()
        {
            documents.Dock = DockStyle.Fill;
            Controls.Add(documents);
            ForwardDrops(documents);
            foreach (DockStyle side in new[] { DockStyle.Left, DockStyle.Right, DockStyle.Top, DockStyle.Bottom })
            {
                TabControl tabs = new TabControl();
                tabs.Dock = side;
                tabs.Width = 220;
                tabs.Height = 160;
                tabs.Visible = false;
                tabs.SelectedIndexChanged += Tabs_SelectedIndexChanged;
                tabs.MouseDown += Tabs_SelectedIndexChanged;
                ForwardDrops(tabs);
                sides[side] = tabs;
                Splitter splitter = new Splitter();
                splitter.Dock = side;
                tabs.VisibleChanged += delegate { splitter.Visible = tabs.Visible; };
                Controls.Add(splitter);
                Controls.Add(tabs);
            }
            documents.SelectedIndexChanged += Tabs_SelectedIndexChanged;
            documents.MouseDown += Tabs_SelectedIndexChanged;
            documents.BringToFront();
            Application.AddMessageFilter(this);
            Disposed += delegate { Application.RemoveMessageFilter(this); };
        }

        /// <summary>
        /// A mouse button (left, right or middle) pressed inside a window's content, docked or
        /// floating, makes it the active content: Mono raises no Enter for a form inside a tab, nor
        /// Activated for a floating one without a window manager.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == 0x201 || m.Msg == 0x204 || m.Msg == 0x207)
                for (Control c = Control.FromHandle(m.HWnd); c != null; c = c.Parent)
                    if (c is DockableWindow)
                    {
                        SetActive((DockableWindow)c);
                        break;
                    }
            return false;
        }

        /// <summary>
        /// Files dropped on the tabs reach the container's own drag handlers.
        /// </summary>
        void ForwardDrops(TabControl tabs)
        {
            tabs.AllowDrop = true;
            tabs.DragEnter += delegate (object s, DragEventArgs e) { OnDragEnter(e); };
            tabs.DragDrop += delegate (object s, DragEventArgs e) { OnDragDrop(e); };
        }

        public IDockableWindow ActiveContent
        {
            get { return activeContent; }
        }

        /// <summary>
        /// The last active document; it stays so while a tool window is active.
        /// </summary>
        public IDockableWindow ActiveDocument
        {
            get { return activeDocument; }
        }

        public IDockableWindow ActiveAutoHideContent
        {
            get { return null; }
            set { }
        }

        public DocumentStyles DocumentStyle
        {
            get { return style; }
            set { style = value; }
        }

        /// <summary>
        /// A copy, so callers may close documents while they go through it.
        /// </summary>
        public IDockableWindow[] Documents
        {
            get
            {
                List<IDockableWindow> list = new List<IDockableWindow>();
                foreach (TabPage page in documents.TabPages)
                    list.Add((IDockableWindow)page.Controls[0]);
                return list.ToArray();
            }
        }

        internal void SetActive(DockableWindow win)
        {
            if (win.IsDisposed || win.Container != this)
                return;
            bool contentChanged = activeContent != win;
            bool documentChanged = win.DockState == DockState.Document && activeDocument != win;
            activeContent = win;
            if (documentChanged)
                activeDocument = win;
            if (contentChanged && ActiveContentChanged != null)
                ActiveContentChanged(this, EventArgs.Empty);
            if (documentChanged && ActiveDocumentChanged != null)
                ActiveDocumentChanged(this, EventArgs.Empty);
        }

        void Tabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabPage page = ((TabControl)sender).SelectedTab;
            if (page != null && page.Controls.Count > 0)
                SetActive((DockableWindow)page.Controls[0]);
        }

        /// <summary>
        /// Moves the window to where the state puts it.
        /// </summary>
        internal void Place(DockableWindow win, DockState state)
        {
            Unhost(win);
            TabControl tabs = null;
            switch (state)
            {
                case DockState.Float:
                    win.Hide();
                    win.Dock = DockStyle.None;
                    win.TopLevel = true;
                    win.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                    win.Owner = FindForm();
                    win.Recreate();
                    win.Show();
                    return;
                case DockState.Document:
                    tabs = documents;
                    break;
                case DockState.DockLeft:
                case DockState.DockLeftAutoHide:
                    tabs = sides[DockStyle.Left];
                    break;
                case DockState.DockRight:
                case DockState.DockRightAutoHide:
                    tabs = sides[DockStyle.Right];
                    break;
                case DockState.DockTop:
                case DockState.DockTopAutoHide:
                    tabs = sides[DockStyle.Top];
                    break;
                default:
                    tabs = sides[DockStyle.Bottom];
                    break;
            }
            win.Hide();
            win.Owner = null;
            win.TopLevel = false;
            win.FormBorderStyle = FormBorderStyle.None;
            win.Dock = DockStyle.Fill;
            win.Tab = new TabPage(win.TabText);
            win.Tab.Controls.Add(win);
            tabs.TabPages.Add(win.Tab);
            tabs.Visible = true;
            win.Recreate();
            win.Show();
            tabs.SelectedTab = win.Tab;
        }

        void Unhost(DockableWindow win)
        {
            if (win.Tab == null)
                return;
            TabControl tabs = (TabControl)win.Tab.Parent;
            win.Tab.Controls.Remove(win);
            tabs.TabPages.Remove(win.Tab);
            // Mono leaves hidden the page that comes to the selected index in the removed one's place.
            if (tabs.SelectedTab != null)
                tabs.SelectedTab.Show();
            win.Tab.Dispose();
            win.Tab = null;
            if (tabs != documents)
                tabs.Visible = tabs.TabPages.Count > 0;
        }

        /// <summary>
        /// A closed window leaves; the active content or document passes to the next one shown.
        /// </summary>
        internal void Remove(DockableWindow win)
        {
            bool wasDocument = activeDocument == win, wasContent = activeContent == win;
            Unhost(win);
            win.Container = null;
            if (wasDocument)
            {
                activeDocument = documents.SelectedTab == null ? null : (IDockableWindow)documents.SelectedTab.Controls[0];
                if (ActiveDocumentChanged != null)
                    ActiveDocumentChanged(this, EventArgs.Empty);
            }
            if (wasContent)
            {
                activeContent = activeDocument;
                if (ActiveContentChanged != null)
                    ActiveContentChanged(this, EventArgs.Empty);
            }
        }
    }
}
