/*
 * A preferences dialog loads the current factory, language, plotter, graph type and update choices
 * from ApplicationCore into its controls on Load. On OK it writes each selection back by list
 * index, saves Settings and asks the main window to apply them. A script tool button wraps a file
 * path, labels itself with the file name without its extension, and on click reads the file's text
 * and hands it to the main window to execute. A graph wrapper keeps a Graph and a PointFinder in
 * step: vertices and edges added or removed through it also add or remove their hit-test points,
 * which are vertex extremes and curved edge midpoints. Invalidate rebuilds the finder and stores
 * the zoom that the point and rectangle queries read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Flexivert.UI;

namespace Flexivert
{
    /// <summary>
    /// Enter and Escape trigger OK and Cancel, because InitializeComponent sets AcceptButton and
    /// CancelButton to these buttons.
    /// </summary>
    class SettingsForm : Form
    {
        /// <summary>
        /// Dispose releases this container only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabAdvanced;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabPage tabUI;
        private System.Windows.Forms.ComboBox cbFactory;
        private System.Windows.Forms.Label lblFactory;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox cbDefGT;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox grpDisplay;
        private System.Windows.Forms.ComboBox cbPlotterP;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbPlotterD;
        private System.Windows.Forms.Label lblPlotter;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkUpdates;

        public SettingsForm()
        {
            // This must run first, because it creates every control and hooks the Load and OK
            // Click handlers.
            InitializeComponent();
        }

        /// <summary>
        /// Each combo box is filled in the same order as its ApplicationCore list, which is what
        /// lets btnOK_Click turn a SelectedIndex back into a list item. If a current default is not
        /// found in its list, that combo is left with no selection.
        /// </summary>
        private void SettingsForm_Load(object sender, EventArgs e)
        {
            for (int i = 0; i < ApplicationCore.Factories.Count; i++)
            {
                cbFactory.Items.Add(ApplicationCore.Factories[i].DisplayName);
                // This works inside the loop because item i has just been added, so the index
                // already exists.
                if (ApplicationCore.Factories[i] == ApplicationCore.DefaultGraphFactory)
                    cbFactory.SelectedIndex = i;
            }
            for (int i = 0; i < ApplicationCore.Languages.Count; i++)
            {
                // Add returns the new item's index, which equals i because the designer adds no
                // items to this combo.
                int j = cbLanguage.Items.Add(ApplicationCore.Languages[i].DisplayName);
                if (ApplicationCore.Languages[i] == ApplicationCore.DefaultLanguage)
                    cbLanguage.SelectedIndex = j;
            }
            // The display and print combos get identical items in list order.
            for (int i = 0; i < ApplicationCore.Plotters.Count; i++)
            {
                cbPlotterD.Items.Add(ApplicationCore.Plotters[i].DisplayName);
                cbPlotterP.Items.Add(ApplicationCore.Plotters[i].DisplayName);
            }
            // Both plotter combos are filled before any selection is made. Each is matched
            // separately, since display and print may use different plotters.
            for (int i = 0; i < ApplicationCore.Plotters.Count; i++)
            {
                // The loop stops at the first match, so if the same plotter appeared twice, the
                // lower index is selected.
                if (ApplicationCore.defaultDisplayPlotter == ApplicationCore.Plotters[i])
                {
                    cbPlotterD.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < ApplicationCore.Plotters.Count; i++)
            {
                if (ApplicationCore.defaultPrintPlotter == ApplicationCore.Plotters[i])
                {
                    cbPlotterP.SelectedIndex = i;
                    break;
                }
            }
            // cbDefGT always gets a selection, so OK never reads -1 from it.
            if (ApplicationCore.Settings.UndirectedDefault)
                cbDefGT.SelectedIndex = 1;
            else
                cbDefGT.SelectedIndex = 0;

            // The checkbox starts from the stored setting and is written back only on OK.
            chkUpdates.Checked = ApplicationCore.Settings.CheckForUpdates;
        }

        /// <summary>
        /// btnOK has DialogResult OK, so the dialog closes after this handler. Cancel changes
        /// nothing in ApplicationCore.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The combo items were added in list order in Load, so each SelectedIndex indexes
            // straight into the matching list.
            ApplicationCore.DefaultGraphFactory = ApplicationCore.Factories[cbFactory.SelectedIndex];

            // Display and print plotters are read independently, so both may point to the same
            // plotter.
            ApplicationCore.defaultDisplayPlotter = ApplicationCore.Plotters[cbPlotterD.SelectedIndex];
            ApplicationCore.defaultPrintPlotter = ApplicationCore.Plotters[cbPlotterP.SelectedIndex];
            // The language is assigned last among the list lookups.
            ApplicationCore.DefaultLanguage = ApplicationCore.Languages[cbLanguage.SelectedIndex];
            // Index 1 is "Undirected Graph", following the designer's item order.
            ApplicationCore.Settings.UndirectedDefault = cbDefGT.SelectedIndex == 1;
            // The checkbox state is copied straight into Settings.
            ApplicationCore.Settings.CheckForUpdates = chkUpdates.Checked;
            // Settings are saved before ApplySettings, so the main window applies values that are
            // already persisted.
            ApplicationCore.Settings.Save();
            // The main window reads the new values from ApplicationCore after they have been
            // stored and saved.
            ApplicationCore.FlexivertMain.ApplySettings();
        }

        /// <summary>
        /// When disposing is true, the component container is released first and the base Form then
        /// disposes the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while every control is created, nested and configured, then resumed,
        /// so positions are computed once at the end. The item order given to cbDefGT here
        /// (directed, then undirected) is what Load and OK rely on for indexes 0 and 1.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabUI = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbDefGT = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.grpDisplay = new System.Windows.Forms.GroupBox();
            this.cbPlotterP = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbPlotterD = new System.Windows.Forms.ComboBox();
            this.lblPlotter = new System.Windows.Forms.Label();
            this.tabAdvanced = new System.Windows.Forms.TabPage();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbFactory = new System.Windows.Forms.ComboBox();
            this.lblFactory = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkUpdates = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabUI.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.grpDisplay.SuspendLayout();
            this.tabAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabUI);
            this.tabControl1.Controls.Add(this.tabAdvanced);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(475, 314);
            this.tabControl1.TabIndex = 0;
            // 
            // tabUI
            // 
            this.tabUI.Controls.Add(this.groupBox2);
            this.tabUI.Controls.Add(this.grpDisplay);
            this.tabUI.Location = new System.Drawing.Point(4, 22);
            this.tabUI.Name = "tabUI";
            this.tabUI.Size = new System.Drawing.Size(467, 288);
            this.tabUI.TabIndex = 2;
            this.tabUI.Text = "User Interface";
            this.tabUI.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbDefGT);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(11, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(444, 114);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Toolbar && Menus";
            // 
            // cbDefGT
            // 
            this.cbDefGT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDefGT.FormattingEnabled = true;
            this.cbDefGT.Items.AddRange(new object[] {
            "Directed Graph",
            "Undirected Graph"});
            this.cbDefGT.Location = new System.Drawing.Point(167, 78);
            this.cbDefGT.Name = "cbDefGT";
            this.cbDefGT.Size = new System.Drawing.Size(175, 21);
            this.cbDefGT.TabIndex = 12;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 81);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Default graph type:";
            // 
            // grpDisplay
            // 
            this.grpDisplay.Controls.Add(this.cbPlotterP);
            this.grpDisplay.Controls.Add(this.label3);
            this.grpDisplay.Controls.Add(this.cbPlotterD);
            this.grpDisplay.Controls.Add(this.lblPlotter);
            this.grpDisplay.Location = new System.Drawing.Point(11, 132);
            this.grpDisplay.Name = "grpDisplay";
            this.grpDisplay.Size = new System.Drawing.Size(444, 145);
            this.grpDisplay.TabIndex = 6;
            this.grpDisplay.TabStop = false;
            this.grpDisplay.Text = "Graph Display";
            // 
            // cbPlotterP
            // 
            this.cbPlotterP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPlotterP.FormattingEnabled = true;
            this.cbPlotterP.Location = new System.Drawing.Point(167, 98);
            this.cbPlotterP.Name = "cbPlotterP";
            this.cbPlotterP.Size = new System.Drawing.Size(175, 21);
            this.cbPlotterP.TabIndex = 14;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(21, 101);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(123, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Graph plotter for printing:";
            // 
            // cbPlotterD
            // 
            this.cbPlotterD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPlotterD.FormattingEnabled = true;
            this.cbPlotterD.Location = new System.Drawing.Point(167, 71);
            this.cbPlotterD.Name = "cbPlotterD";
            this.cbPlotterD.Size = new System.Drawing.Size(175, 21);
            this.cbPlotterD.TabIndex = 7;
            // 
            // lblPlotter
            // 
            this.lblPlotter.AutoSize = true;
            this.lblPlotter.Location = new System.Drawing.Point(21, 74);
            this.lblPlotter.Name = "lblPlotter";
            this.lblPlotter.Size = new System.Drawing.Size(135, 13);
            this.lblPlotter.TabIndex = 6;
            this.lblPlotter.Text = "Graph plotter for displaying:";
            // 
            // tabAdvanced
            // 
            this.tabAdvanced.Controls.Add(this.chkUpdates);
            this.tabAdvanced.Controls.Add(this.cbLanguage);
            this.tabAdvanced.Controls.Add(this.label1);
            this.tabAdvanced.Controls.Add(this.cbFactory);
            this.tabAdvanced.Controls.Add(this.lblFactory);
            this.tabAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tabAdvanced.Name = "tabAdvanced";
            this.tabAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tabAdvanced.Size = new System.Drawing.Size(467, 288);
            this.tabAdvanced.TabIndex = 1;
            this.tabAdvanced.Text = "Advanced";
            this.tabAdvanced.UseVisualStyleBackColor = true;
            // 
            // cbLanguage
            // 
            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Location = new System.Drawing.Point(138, 89);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new System.Drawing.Size(175, 21);
            this.cbLanguage.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(27, 92);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Scripting language:";
            // 
            // cbFactory
            // 
            this.cbFactory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFactory.FormattingEnabled = true;
            this.cbFactory.Location = new System.Drawing.Point(138, 62);
            this.cbFactory.Name = "cbFactory";
            this.cbFactory.Size = new System.Drawing.Size(175, 21);
            this.cbFactory.TabIndex = 3;
            // 
            // lblFactory
            // 
            this.lblFactory.AutoSize = true;
            this.lblFactory.Location = new System.Drawing.Point(27, 65);
            this.lblFactory.Name = "lblFactory";
            this.lblFactory.Size = new System.Drawing.Size(105, 13);
            this.lblFactory.TabIndex = 2;
            this.lblFactory.Text = "Graph factory in use:";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(301, 332);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(397, 332);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkUpdates
            // 
            this.chkUpdates.AutoSize = true;
            this.chkUpdates.Location = new System.Drawing.Point(30, 167);
            this.chkUpdates.Name = "chkUpdates";
            this.chkUpdates.Size = new System.Drawing.Size(163, 17);
            this.chkUpdates.TabIndex = 6;
            this.chkUpdates.Text = "Check for updates on startup";
            this.chkUpdates.UseVisualStyleBackColor = true;
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(499, 363);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.Text = "Preferences";
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabUI.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.grpDisplay.ResumeLayout(false);
            this.grpDisplay.PerformLayout();
            this.tabAdvanced.ResumeLayout(false);
            this.tabAdvanced.PerformLayout();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// A toolbar entry that runs a script file, in the Scripts category, with the type string
    /// "script".
    /// </summary>
    class ScriptToolButton : IToolButton
    {
        FileInfo file;
        public ScriptToolButton(string f)
        {
            // Only the path is stored here; the file is not opened until a click.
            file = new FileInfo(f);
        }

        public string Name
        {
            // Name is the full path, while DisplayName keeps only the short file name.
            get { return file.FullName; }
        }

        public string DisplayName
        {
            // The extension is stripped for the label, so "layout.py" shows as "layout". A name
            // with no extension stays whole.
            get { return file.Name.Substring(0, file.Name.Length - file.Extension.Length); }
        }

        public string Type
        {
            get { return "script"; }
        }

        public Image Image
        {
            get { return Images.Script; }
        }

        public ActionCategories Category
        {
            get { return ActionCategories.Scripts; }
        }

        /// <summary>
        /// Clicks reach here through the handler passed to the ToolStripButton in Create.
        /// </summary>
        void action_Perform(object sender, EventArgs args)
        {
            // The file is read on every click, so edits to the script take effect without
            // recreating the button.
            StreamReader sr = new StreamReader(file.OpenRead());

            string script = sr.ReadToEnd();
            // The reader is closed before the script runs, so the file handle is not held during
            // execution.
            sr.Close();
            ApplicationCore.FlexivertMain.ExecuteScript(script);
        }

        /// <summary>
        /// Each call builds a new ToolStripButton wired to this instance's click handler, showing
        /// both the script icon and the label.
        /// </summary>
        public ToolStripItem Create()
        {
            ToolStripButton button = new ToolStripButton(DisplayName, Image, action_Perform);
            button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            return button;
        }

        /// <summary>
        /// Returns the same label that Create puts on the button.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        public IToolButton Clone()
        {
            // The clone gets its own FileInfo built from the full path.
            return new ScriptToolButton(file.FullName);
        }
    }

    /// <summary>
    /// Wraps a Graph together with a PointFinder, so that edits made through this class keep hit
    /// testing consistent with the graph.
    /// </summary>
    class GraphUIWrapper
    {
        Graph graph;
        /// <summary>
        /// Maps points to vertices and edges; it must mirror the graph's contents.
        /// </summary>
        PointFinder pf = new PointFinder(100, 100);
        /// <summary>
        /// Set by the constructor and by each Invalidate, and read by both hit-test queries.
        /// </summary>
        float zoom;

        public GraphUIWrapper(Graph g, float zoom)
        {
            graph = g;
            this.zoom = zoom;
            // The constructor fills the finder right away, so hit testing works before the first
            // explicit Invalidate.
            Invalidate(zoom);
        }

        public void AddEdge(UIEdge edge)
        {
            graph.AddEdge(edge);
            // The edge is keyed by its curved midpoint, using its current CurveAngle and
            // CurveControlPoint.
            pf.Add(Utils.FVMath.CalcMidPoint(edge, edge.CurveAngle, edge.CurveControlPoint), edge);
        }

        public void AddVertex(UIVertex vertex)
        {
            graph.AddVertex(vertex);
            // The vertex is added to the graph first, then registered in the finder.
            AddVertexToPF(vertex);
        }

        void AddVertexToPF(UIVertex vertex)
        {
            // A vertex is registered under four points, left, right, top and bottom, each Size
            // away from its centre. RemoveObject removes these same four keys.
            pf.Add(new PointF(vertex.X - vertex.Size, vertex.Y), vertex);
            pf.Add(new PointF(vertex.X + vertex.Size, vertex.Y), vertex);
            pf.Add(new PointF(vertex.X, vertex.Y - vertex.Size), vertex);
            pf.Add(new PointF(vertex.X, vertex.Y + vertex.Size), vertex);
        }

        public void RemoveObject(GraphObject obj)
        {
            // Only vertices and edges are handled; any other object changes neither the graph nor
            // the finder.
            if (obj is UIVertex)
            {
                UIVertex vertex = (UIVertex)obj;
                graph.RemoveVertex(vertex);
                // The four keys are recomputed from the vertex's current X, Y and Size, so they
                // match only if these have not changed since the vertex was registered; otherwise
                // the old points stay until the next Invalidate.
                pf.Remove(new PointF(vertex.X - vertex.Size, vertex.Y));
                pf.Remove(new PointF(vertex.X + vertex.Size, vertex.Y));
                pf.Remove(new PointF(vertex.X, vertex.Y - vertex.Size));
                pf.Remove(new PointF(vertex.X, vertex.Y + vertex.Size));
            }
            else if (obj is UIEdge)
            {
                UIEdge e = (UIEdge)obj;
                // Edges are removed by their two endpoints, not by object identity.
                graph.RemoveEdge(e.first, e.second);
                pf.Remove(Utils.FVMath.CalcMidPoint(e, e.CurveAngle, e.CurveControlPoint));
            }
        }

        /// <summary>
        /// Does the same work as the vertex branch of RemoveObject.
        /// </summary>
        public void RemoveVertex(UIVertex vertex)
        {
            graph.RemoveVertex(vertex);
            pf.Remove(new PointF(vertex.X - vertex.Size, vertex.Y));
            pf.Remove(new PointF(vertex.X + vertex.Size, vertex.Y));
            pf.Remove(new PointF(vertex.X, vertex.Y - vertex.Size));
            pf.Remove(new PointF(vertex.X, vertex.Y + vertex.Size));
        }

        public void MoveEdgeControlPoint(UIEdge se, PointF newPos)
        {
            // Both endpoints are cast to UIVertex, so the edge must join UI vertices.
            UIVertex first = (UIVertex)se.first;
            UIVertex second = (UIVertex)se.second;
            // s is the distance from the second vertex to the dragged point, and f is the length
            // of the edge.
            float s = (float)Math.Sqrt(Math.Pow(second.X - newPos.X, 2) + Math.Pow(second.Y - newPos.Y, 2));
            float f = (float)Math.Sqrt(Math.Pow(first.X - second.X, 2) + Math.Pow(first.Y - second.Y, 2));
            
            // The finder is keyed by the curved midpoint, which depends on CurveAngle and
            // CurveControlPoint. The old key has to be removed before either value changes,
            // because afterwards it can no longer be recomputed.
            pf.Remove(Utils.FVMath.CalcMidPoint(se, se.CurveAngle, se.CurveControlPoint));
            // CurveControlPoint is the distance from the second vertex to the dragged point
            // divided by the edge length. For example, an edge 100 long dragged to a point 50 from
            // the second vertex gives 0.5. If both vertices sit on the same spot, f is 0 and float
            // division gives infinity or NaN.
            se.CurveControlPoint = s / f;

            float curAngle = Flexivert.Utils.FVMath.Angle(
                second.X,
                second.Y,
                first.X,
                first.Y);
            float newAngle = Flexivert.Utils.FVMath.Angle(
                second.X,
                second.Y,
                newPos.X,
                newPos.Y);

            // Both angles are measured around the second vertex, so the stored angle is relative
            // to the edge's own direction. For example, an edge at 30 and a dragged point at 75
            // store 45.
            se.CurveAngle = newAngle - curAngle;
            // The midpoint is re-added under the new key so that GetObjectAt finds the edge at its
            // new curve.
            pf.Add(Utils.FVMath.CalcMidPoint(se, se.CurveAngle, se.CurveControlPoint), se);
        }

        public void Invalidate(float zoom)
        {
            // The finder is rebuilt from scratch, so entries left by earlier zoom levels or
            // positions do not linger.
            pf.Clear();

            // Every edge is collected here and then registered after all the vertices.
            List<Edge> edges = graph.GetAllEdges();
            
            // The zoom is stored here because GetObjectAt and GetObjectsInside read it after a
            // rebuild.
            this.zoom = zoom;
            // Every vertex in the graph is cast to UIVertex and every edge to UIEdge, so the graph
            // must hold only these UI types.
            for (int i = 0; i < graph.VertexCount; i++)
                AddVertexToPF((UIVertex)graph[i]);
            
            foreach (Edge e in edges)
            {
                PointF mid = Utils.FVMath.CalcMidPoint(e, ((UIEdge)e).CurveAngle, ((UIEdge)e).CurveControlPoint);
                pf.Add(mid, e);
            }
        }

        /// <summary>
        /// Looks up the point in the finder using the zoom stored by the last rebuild.
        /// </summary>
        public GraphObject GetObjectAt(PointF p)
        {
            return pf.Find(p, zoom);
        }

        /// <summary>
        /// Edges are never tested here, so only vertices are returned, and the list is empty when
        /// none fits. Each vertex's half-width is Size divided by zoom.
        /// </summary>
        public List<GraphObject> GetObjectsInside(RectangleF rect)
        {
            List<GraphObject> l = new List<GraphObject>();

            for (int i = 0; i < graph.VertexCount; i++)
            {
                UIVertex vertex = (UIVertex)graph[i];
                // The comparisons are strict, so a vertex is selected only when it lies wholly
                // inside the rectangle, and one touching an edge is left out. For example, X=50,
                // Size=10 and zoom=2 span 45 to 55.
                if (vertex.X - vertex.Size / zoom > rect.Left &&
                    vertex.X + vertex.Size / zoom < rect.Right &&
                    vertex.Y - vertex.Size / zoom > rect.Top &&
                    vertex.Y + vertex.Size / zoom < rect.Bottom)
                {
                    l.Add(vertex);
                }
            }

            // A new list is built on every call and returned in vertex index order.
            return l;
        }
    }
}
