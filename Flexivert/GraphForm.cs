using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using AIMS.Libraries.Forms.Docking;
using Flexivert.Plugins;
using Flexivert.Runtime;
using Flexivert.UI;

namespace Flexivert
{
    /// <summary>
    /// The document of one graph: draws it, edits it with the mouse and runs algorithms on it.
    /// A click on empty space adds a vertex; a drag from a vertex to another adds an edge; a click
    /// selects a vertex or an edge's dot; dragging a selected vertex moves it; dragging an edge's
    /// dot curves the edge; a drag on empty space selects what its rectangle holds.
    /// </summary>
    class GraphForm : DockableWindow, IGraphContext
    {
        enum Gesture { None, NewEdge, MoveVertex, CurveEdge, Rubber }

        readonly Graph graph;
        readonly GraphUIWrapper wrapper;
        readonly PlottingOptions opts = new PlottingOptions();
        readonly GraphCanvas canvas = new GraphCanvas();
        readonly Label lblCoords = new Label();
        string fileName, macroCode;
        IGraphRuntime macro;
        ScriptForm document;
        bool saved = true;
        object[] selected;

        Gesture gesture;
        GraphObject pressed;
        PointF start, current;
        bool moved, selecting;

        Thread worker;
        volatile bool pauseBreakable, hold;
        readonly ManualResetEvent wake = new ManualResetEvent(false);

        public GraphForm(Graph g, string code)
        {
            graph = g;
            macroCode = code;
            wrapper = new GraphUIWrapper(g, opts.Zoom);
            canvas.Dock = DockStyle.Fill;
            canvas.Paint += canvas_Paint;
            canvas.MouseDown += canvas_MouseDown;
            canvas.MouseMove += canvas_MouseMove;
            canvas.MouseUp += canvas_MouseUp;
            canvas.KeyDown += delegate (object s, KeyEventArgs e) { if (e.KeyCode == Keys.Delete) DeleteSelected(); };
            lblCoords.AutoSize = true;
            lblCoords.BackColor = Color.White;
            canvas.Controls.Add(lblCoords);
            Controls.Add(canvas);
            ShowCoords(ApplicationCore.Settings.DisplayXY);
            ShowControlPoints(ApplicationCore.Settings.EdgeDots);
            FormClosing += GraphForm_FormClosing;
            FormClosed += GraphForm_FormClosed;
            UpdateSelection();
        }

        #region Properties

        public Graph Graph
        {
            get { return graph; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// The graph's code; while its code document is open, the document's text.
        /// </summary>
        public string MacroCode
        {
            get { return document != null ? document.Contents : macroCode; }
            set
            {
                macroCode = value;
                if (document != null) document.Contents = value;
            }
        }

        public IGraphRuntime Macro
        {
            get { return macro; }
            set { macro = value; }
        }

        /// <summary>
        /// The code document of this graph, made when first asked for.
        /// </summary>
        public ScriptForm Document
        {
            get
            {
                if (document == null || document.IsDisposed)
                {
                    document = new ScriptForm(true);
                    document.Tag = this;
                    document.Text = Text + " (Code)";
                    document.Contents = macroCode;
                    document.FormClosed += delegate { macroCode = document.Contents; document = null; };
                }
                return document;
            }
        }

        /// <summary>
        /// True while a selection rectangle is being dragged.
        /// </summary>
        public bool Selecting
        {
            get { return selecting; }
        }

        /// <summary>
        /// The selected vertices and edges, or the graph itself when none is selected; the same
        /// array until the selection changes.
        /// </summary>
        public object[] SelectedObjects
        {
            get { return selected; }
        }

        /// <summary>
        /// Whether the user holds the running algorithm (the Pause button shows Resume).
        /// </summary>
        public bool Paused
        {
            get { return hold; }
        }

        public bool PauseBreakable
        {
            get { return pauseBreakable; }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Runs the algorithm on a worker thread with this form as its context; false while an
        /// earlier one still runs.
        /// </summary>
        public bool Apply(IGraphAlgorithm alg)
        {
            if (worker != null && worker.IsAlive)
                return false;
            hold = false;
            worker = new Thread(delegate ()
            {
                try
                {
                    IGraphReport report = alg.Apply(graph, this);
                    BeginInvoke(new Action(delegate { Finished(alg, report); }));
                }
                catch (Exception ex)
                {
                    BeginInvoke(new Action(delegate
                    {
                        Finished(alg, null);
                        ApplicationCore.FlexivertMain.Error(ex.ToString());
                        MessageBox.Show(ApplicationCore.FlexivertMain, "Plugin encountered an error and exited unexpectedly.", "Flexivert",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }
            });
            worker.IsBackground = true;
            worker.Start();
            return true;
        }

        void Finished(IGraphAlgorithm alg, IGraphReport report)
        {
            hold = false;
            InvalidatePlotting();
            SetSaved(false);
            ApplicationCore.FlexivertMain.UpdatePauseButtons();
            if (report != null)
            {
                ApplicationCore.FlexivertMain.ShowReport(report);
                if (report.Graph != null && report.Graph != graph)
                {
                    GraphForm gf = new GraphForm(report.Graph, ApplicationCore.DefaultLanguage.DefaultGraphCode);
                    gf.Text = alg.DisplayName.Substring(alg.DisplayName.LastIndexOf('\\') + 1);
                    gf.SetSaved(false);
                    gf.Show(DockPanel, DockState.Document);
                }
            }
        }

        /// <summary>
        /// Shows the generator's properties; on OK, and when it fits this graph's type, inserts
        /// into the visible area.
        /// </summary>
        public void Insert(IGraphGenerator gen)
        {
            using (Form dlg = new Form())
            {
                dlg.Text = gen.DisplayName.Substring(gen.DisplayName.LastIndexOf('\\') + 1);
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.ShowInTaskbar = false;
                dlg.ClientSize = new Size(320, 300);
                PropertyGrid pg = new PropertyGrid();
                pg.SelectedObject = gen;
                pg.SetBounds(0, 0, 320, 260);
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 268) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(236, 268) };
                dlg.Controls.AddRange(new Control[] { pg, ok, cancel });
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;
                if (dlg.ShowDialog(ApplicationCore.FlexivertMain) != DialogResult.OK)
                    return;
            }
            if (graph.Type != gen.Target && gen.Target != GraphTypes.All)
            {
                MessageBox.Show(ApplicationCore.FlexivertMain, "Generator cannot be applied to this type of graph.", "Flexivert",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            RectangleF area = new RectangleF(-opts.DX / opts.Zoom, -opts.DY / opts.Zoom, canvas.Width / opts.Zoom, canvas.Height / opts.Zoom);
            if (gen.InsertInto(graph, area))
            {
                InvalidatePlotting();
                SetSaved(false);
            }
        }

        /// <summary>
        /// Redraws the graph after it has changed.
        /// </summary>
        public void InvalidatePlotting()
        {
            wrapper.Invalidate(opts.Zoom);
            UpdateSelection();
            canvas.Invalidate();
        }

        public void SetSaved(bool value)
        {
            saved = value;
            TabText = Text + (saved ? "" : " *");
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            SetSaved(saved);
        }

        public void ShowCoords(bool show)
        {
            lblCoords.Visible = show;
        }

        public void ShowControlPoints(bool show)
        {
            opts.ControlPoints = show;
            canvas.Invalidate();
        }

        public void SelectAll(bool select)
        {
            foreach (ISelectable s in Selectables())
                s.Selected = select;
            SelectionChanged();
        }

        public void SelectInvert()
        {
            foreach (ISelectable s in Selectables())
                s.Selected = !s.Selected;
            SelectionChanged();
        }

        public void DeleteSelected()
        {
            foreach (object o in selected)
            {
                if (o is GraphObject)
                    wrapper.RemoveObject((GraphObject)o);
            }
            InvalidatePlotting();
            SetSaved(false);
            ApplicationCore.FlexivertMain.RefreshProperties();
        }

        #endregion

        #region IGraphContext

        public void Redraw()
        {
            if (InvokeRequired)
                BeginInvoke(new Action(canvas.Invalidate));
            else
                canvas.Invalidate();
        }

        /// <summary>
        /// Called by a running algorithm: waits ms (not at all when No pausing is checked); at a
        /// breakable pause it then holds while the user has paused it.
        /// </summary>
        public void Pause(int ms, bool breakable)
        {
            if (pauseBreakable != breakable)
            {
                pauseBreakable = breakable;
                UpdatePauseButtons();
            }
            if (!ApplicationCore.Settings.NoPausing)
            {
                wake.Reset();
                wake.WaitOne(ms);
            }
            while (hold && breakable)
                wake.WaitOne();
        }

        public IGraphFactory GenerateGraphFactory()
        {
            return ApplicationCore.Default.CreateGraphFactory();
        }

        /// <summary>
        /// The user holds the running algorithm: it stops at its next breakable pause until Resume.
        /// </summary>
        public void Pause()
        {
            if (worker == null || !worker.IsAlive)
                return;
            wake.Reset();
            hold = true;
            UpdatePauseButtons();
        }

        public void Resume()
        {
            hold = false;
            wake.Set();
            UpdatePauseButtons();
        }

        void UpdatePauseButtons()
        {
            if (!IsDisposed)
                BeginInvoke(new Action(ApplicationCore.FlexivertMain.UpdatePauseButtons));
        }

        #endregion

        #region Selection

        IEnumerable<ISelectable> Selectables()
        {
            for (int i = 0; i < graph.VertexCount; i++)
                if (graph[i] is ISelectable)
                    yield return (ISelectable)graph[i];
            foreach (Edge e in graph.GetAllEdges())
                if (e is ISelectable)
                    yield return (ISelectable)e;
        }

        void UpdateSelection()
        {
            List<object> list = new List<object>();
            foreach (ISelectable s in Selectables())
                if (s.Selected)
                    list.Add(s);
            if (list.Count == 0)
                list.Add(graph);
            if (selected == null || selected.Length != list.Count || !list.TrueForAll(o => Array.IndexOf(selected, o) >= 0))
                selected = list.ToArray();
        }

        void SelectionChanged()
        {
            UpdateSelection();
            canvas.Invalidate();
            ApplicationCore.FlexivertMain.RefreshProperties();
        }

        void SelectOnly(GraphObject obj)
        {
            foreach (ISelectable s in Selectables())
                s.Selected = s == obj;
            SelectionChanged();
        }

        #endregion

        #region Mouse

        PointF ToModel(Point p)
        {
            return new PointF((p.X - opts.DX) / opts.Zoom, (p.Y - opts.DY) / opts.Zoom);
        }

        void canvas_MouseDown(object sender, MouseEventArgs e)
        {
            canvas.Focus();
            if (e.Button != MouseButtons.Left)
                return;
            start = current = ToModel(e.Location);
            moved = false;
            pressed = wrapper.GetObjectAt(start);
            if (pressed is UIVertex)
            {
                gesture = ((UIVertex)pressed).Selected ? Gesture.MoveVertex : Gesture.NewEdge;
            }
            else if (pressed is UIEdge)
            {
                gesture = Gesture.CurveEdge;
                SelectOnly(pressed);
            }
            else
            {
                gesture = Gesture.Rubber;
                selecting = true;
                ApplicationCore.FlexivertMain.UpdateGraphButtons();
            }
        }

        void canvas_MouseMove(object sender, MouseEventArgs e)
        {
            PointF p = ToModel(e.Location);
            lblCoords.Text = "X: " + p.X + ", Y: " + p.Y;
            if (gesture == Gesture.None || p == current)
                return;
            moved = true;
            if (gesture == Gesture.MoveVertex)
            {
                foreach (object o in selected)
                {
                    if (o is UIVertex)
                    {
                        ((UIVertex)o).X += p.X - current.X;
                        ((UIVertex)o).Y += p.Y - current.Y;
                    }
                }
            }
            else if (gesture == Gesture.CurveEdge)
            {
                wrapper.MoveEdgeControlPoint((UIEdge)pressed, p);
            }
            current = p;
            canvas.Invalidate();
        }

        void canvas_MouseUp(object sender, MouseEventArgs e)
        {
            if (gesture == Gesture.None)
                return;
            PointF p = ToModel(e.Location);
            Gesture g = gesture;
            gesture = Gesture.None;
            if (g == Gesture.NewEdge)
            {
                UIVertex target = wrapper.GetObjectAt(p) as UIVertex;
                if (moved && target != null && target != pressed)
                {
                    wrapper.AddEdge(new UIEdge((UIVertex)pressed, target));
                    SetSaved(false);
                }
                else if (!moved)
                {
                    SelectOnly(pressed);
                }
            }
            else if (g == Gesture.Rubber)
            {
                selecting = false;
                if (moved)
                {
                    RectangleF rect = RectangleF.FromLTRB(Math.Min(start.X, p.X), Math.Min(start.Y, p.Y), Math.Max(start.X, p.X), Math.Max(start.Y, p.Y));
                    List<GraphObject> inside = wrapper.GetObjectsInside(rect);
                    foreach (ISelectable s in Selectables())
                        s.Selected = inside.Contains((GraphObject)s);
                    SelectionChanged();
                }
                else
                {
                    wrapper.AddVertex(new UIVertex(p.X, p.Y));
                    SetSaved(false);
                }
                ApplicationCore.FlexivertMain.UpdateGraphButtons();
            }
            else if (moved)
            {
                SetSaved(false);
            }
            InvalidatePlotting();
            ApplicationCore.FlexivertMain.RefreshProperties();
        }

        void canvas_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                ApplicationCore.defaultDisplayPlotter.Plot(graph, e.Graphics, opts);
            }
            catch (Exception)
            {
                // A running algorithm may change the graph while it is drawn; its Redraw comes
                // again.
            }
            if (gesture == Gesture.Rubber && moved)
            {
                RectangleF r = RectangleF.FromLTRB(Math.Min(start.X, current.X), Math.Min(start.Y, current.Y), Math.Max(start.X, current.X), Math.Max(start.Y, current.Y));
                e.Graphics.DrawRectangle(Pens.Gray, r.X * opts.Zoom + opts.DX, r.Y * opts.Zoom + opts.DY, r.Width * opts.Zoom, r.Height * opts.Zoom);
            }
            else if (gesture == Gesture.NewEdge && moved)
            {
                e.Graphics.DrawLine(Pens.Gray, ((UIVertex)pressed).X * opts.Zoom + opts.DX, ((UIVertex)pressed).Y * opts.Zoom + opts.DY,
                    current.X * opts.Zoom + opts.DX, current.Y * opts.Zoom + opts.DY);
            }
        }

        #endregion

        /// <summary>
        /// An unsaved graph asks first: Yes saves, No discards, Cancel keeps it open. Mono's
        /// Application.Exit asks again the documents that the main window has already closed.
        /// </summary>
        void GraphForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (saved || IsDisposed)
                return;
            DialogResult answer = MessageBox.Show(ApplicationCore.FlexivertMain, "Do you want to save the changes to '" + Text + "'?", "Flexivert",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Cancel || (answer == DialogResult.Yes && !ApplicationCore.FlexivertMain.SaveFile(this)))
                e.Cancel = true;
        }

        void GraphForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Resume();
            if (macro != null)
                macro.Detach();
            if (document != null)
                document.Close();
        }

        /// <summary>
        /// The drawing surface; it takes the focus so that Delete reaches it.
        /// </summary>
        class GraphCanvas : Panel
        {
            public GraphCanvas()
            {
                DoubleBuffered = true;
                SetStyle(ControlStyles.Selectable, true);
                TabStop = true;
                BackColor = Color.White;
            }
        }
    }
}
