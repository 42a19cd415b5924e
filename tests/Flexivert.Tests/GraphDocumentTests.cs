/*
 * Drives graph documents in the running program through the shared ProgramFixture. Each test
 * builds a document, either empty through NewGraph or filled through Document, then acts on it: it
 * feeds mouse and key events to its canvas panel, clicks menu items, or calls form methods
 * directly. It then checks the graph model, the selection, the tab title, marks or reports. Work
 * on program objects is passed to the UI thread through app.Ui, while waits for algorithm threads
 * and dialog watchers stay on the test thread. A dialog answer is registered before the call that
 * shows the dialog, and most tests end with CloseGraph.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Flexivert.Plugins;
using Flexivert.UI;
using Flexivert.Utils;
using FVBasicAlg;
using Xunit;

namespace Flexivert.Tests
{
    /// <summary>
    /// Tests in the "Program" collection share one ProgramFixture instance, and xUnit runs them one
    /// at a time, so they all act on one started program and its global settings.
    /// </summary>
    [Collection("Program")]
    public class GraphDocumentTests
    {
        readonly ProgramFixture app;

        public GraphDocumentTests(ProgramFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Down and Up at the same point with no Move between them, so the canvas sees a click.
        /// Mouse truncates the coordinates to int.
        /// </summary>
        void Click(Control canvas, float x, float y)
        {
            ProgramFixture.Mouse(canvas, "Down", x, y);
            ProgramFixture.Mouse(canvas, "Up", x, y);
        }

        /// <summary>
        /// A Move at the midpoint and another at the end precede the release. For example, 100,100
        /// to 220,140 passes through 160,120. Callers run this inside app.Ui, on the UI thread.
        /// </summary>
        void Drag(Control canvas, float x1, float y1, float x2, float y2)
        {
            ProgramFixture.Mouse(canvas, "Down", x1, y1);
            ProgramFixture.Mouse(canvas, "Move", (x1 + x2) / 2, (y1 + y2) / 2);
            ProgramFixture.Mouse(canvas, "Move", x2, y2);
            ProgramFixture.Mouse(canvas, "Up", x2, y2);
        }

        /// <summary>
        /// A document whose graph has vertices at the points given, joined as pairs says.
        /// </summary>
        GraphForm Document(GraphTypes type, PointF[] points, params int[] pairs)
        {
            // The document is created and filled on the UI thread, and it is returned once the
            // filling call has finished.
            GraphForm gf = app.NewGraph(type);
            app.Ui(() =>
            {
                foreach (PointF p in points)
                    gf.Graph.AddVertex(new UIVertex(p.X, p.Y));
                // pairs is read two at a time as indices into the vertices just added, in the
                // order of points, so it must have an even length. The sequence 0, 1, 1, 2 joins
                // vertex 0 to 1 and vertex 1 to 2.
                for (int i = 0; i < pairs.Length; i += 2)
                    gf.Graph.AddEdge(new UIEdge(gf.Graph[pairs[i]], gf.Graph[pairs[i + 1]]));
                // Asks the form to redraw after the graph was changed directly rather than through
                // the canvas.
                gf.InvalidatePlotting();
            });
            return gf;
        }

        static PointF[] Circle(int n)
        {
            // Places n points around (200,200) at radius 100, with FVMath's Cos and Sin of i·2π/n.
            // Documents built from these points have distinct, well-separated vertices.
            return Enumerable.Range(0, n).Select(i => new PointF(200 + 100 * FVMath.Cos(i * 2 * FVMath.PI / n), 200 + 100 * FVMath.Sin(i * 2 * FVMath.PI / n))).ToArray();
        }

        void RunFromMenu(GraphForm gf, params string[] path)
        {
            // Each path entry is looked up one level deeper, starting at the Algorithms menu.
            // First throws if a text is missing at any level.
            app.Ui(() =>
            {
                ToolStripMenuItem item = app.Main.mnuAlgorithms;
                foreach (string text in path)
                    item = item.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == text);
                item.PerformClick();
            });
            // The wait runs on the test thread. This leaves the UI thread free to handle what the
            // algorithm posts, and WaitForAlgorithm also waits for that.
            app.WaitForAlgorithm(gf);
        }

        object LastReport()
        {
            // Picks the last PropertiesForm titled "Report" in Application.OpenForms and returns
            // the object shown in its property grid.
            return app.Ui(() => Application.OpenForms.OfType<PropertiesForm>().Last(f => f.Text == "Report").propertyGrid1.SelectedObject);
        }

        [Fact]
        public void MouseAddsTwoVerticesAndAnEdge()
        {
            GraphForm gf = app.NewGraph(GraphTypes.Undirected);
            app.Ui(() =>
            {
                // Two clicks on empty canvas each add a vertex. The drag from the first vertex's
                // point to the second's then joins them. The test expects it to add no third
                // vertex and to leave vertex 1 where it was clicked.
                Control canvas = ProgramFixture.Canvas(gf);
                Click(canvas, 100, 100);
                Click(canvas, 220, 140);
                Drag(canvas, 100, 100, 220, 140);
                Assert.Equal(2, gf.Graph.VertexCount);
                Assert.Equal(new PointF(220, 140), new PointF(gf.Graph[1].X, gf.Graph[1].Y));
                Assert.IsType<UIEdge>(gf.Graph[gf.Graph[0], gf.Graph[1]]);
                // The tab title gains " *" once the graph is changed by mouse.
                Assert.Equal("Untitled Graph *", gf.TabText);
            });
            app.CloseGraph(gf);
        }

        [Fact]
        public void DraggingASelectedVertexMovesIt()
        {
            GraphForm gf = Document(GraphTypes.Undirected, new[] { new PointF(100, 100), new PointF(300, 100) }, 0, 1);
            app.Ui(() =>
            {
                Control canvas = ProgramFixture.Canvas(gf);
                // The first click selects vertex 0. The drag then starts on a selected vertex and
                // is expected to move it to the drop point exactly, with no new edge.
                Click(canvas, 100, 100);
                Assert.Same(gf.Graph[0], gf.SelectedObjects.Single());
                Drag(canvas, 100, 100, 150, 160);
                Assert.Equal(new PointF(150, 160), new PointF(gf.Graph[0].X, gf.Graph[0].Y));
                Assert.Single(gf.Graph.GetAllEdges());
            });
            app.CloseGraph(gf);
        }

        [Fact]
        public void DraggingAnEdgesDotCurvesIt()
        {
            GraphForm gf = Document(GraphTypes.Directed, new[] { new PointF(100, 100), new PointF(300, 100) }, 0, 1);
            app.Ui(() =>
            {
                // The edge's dot lies at the point CalcMidPoint gives. Dragging it away from the
                // straight line is expected to set a nonzero CurveAngle whose control point lands
                // on the drop point, 200,40, to two decimals.
                UIEdge e = (UIEdge)gf.Graph.GetAllEdges()[0];
                PointF dot = FVMath.CalcMidPoint(e, e.CurveAngle, e.CurveControlPoint);
                Drag(ProgramFixture.Canvas(gf), dot.X, dot.Y, 200, 40);
                Assert.NotEqual(0, e.CurveAngle);
                PointF cp = FVMath.CalcControlPoint(e, e.CurveAngle, e.CurveControlPoint);
                Assert.Equal(200, cp.X, 2);
                Assert.Equal(40, cp.Y, 2);
            });
            app.CloseGraph(gf);
        }

        [Fact]
        public void RubberBandSelectsAndDeleteRemoves()
        {
            GraphForm gf = Document(GraphTypes.Undirected, new[] { new PointF(100, 100), new PointF(200, 100), new PointF(400, 300) }, 0, 1, 1, 2);
            app.Ui(() =>
            {
                Control canvas = ProgramFixture.Canvas(gf);
                // The band from 50,50 to 250,150 encloses the vertices at 100,100 and 200,100 but
                // not the one at 400,300. The test expects two selected objects.
                Drag(canvas, 50, 50, 250, 150);
                Assert.Equal(2, gf.SelectedObjects.Length);
                // Delete removes the selection. The vertex left at index 0 is the one at x 400.
                // Both edges touched a removed vertex, so none remain, and selecting mode ends.
                ProgramFixture.Call(canvas, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Equal(1, gf.Graph.VertexCount);
                Assert.Equal(400, gf.Graph[0].X);
                Assert.Empty(gf.Graph.GetAllEdges());
                Assert.False(gf.Selecting);
            });
            app.CloseGraph(gf);
        }

        [Fact]
        public void ARemovedVertexIsNoLongerHitWhenZoomed()
        {
            UIVertex v = new UIVertex(130, 50);
            // Works on a GraphUIWrapper directly, with no form. A hit test at the vertex's own
            // position finds it while it is in the graph and finds nothing once it is removed.
            GraphUIWrapper wrapper = new GraphUIWrapper(AlgorithmTests.Make(false, 0), 2);
            wrapper.AddVertex(v);
            Assert.Same(v, wrapper.GetObjectAt(new PointF(130, 50)));
            wrapper.RemoveVertex(v);
            Assert.Null(wrapper.GetObjectAt(new PointF(130, 50)));
        }

        [Fact]
        public void SelectInvertSelectsTheOthers()
        {
            GraphForm gf = Document(GraphTypes.Undirected, new[] { new PointF(100, 100), new PointF(200, 100) }, 0, 1);
            app.Ui(() =>
            {
                // The click selects only vertex 0. The shared edit-selection handler is then
                // called with the invert-selection item as sender, as its menu click would.
                Click(ProgramFixture.Canvas(gf), 100, 100);
                ProgramFixture.Call(app.Main, "selectEditItems_Click", ProgramFixture.Field<ToolStripMenuItem>(app.Main, "invertSelectionToolStripMenuItem"), System.EventArgs.Empty);
                Assert.False(((UIVertex)gf.Graph[0]).Selected);
                Assert.True(((UIVertex)gf.Graph[1]).Selected);
                // Inversion covers edges too: vertex 1 and the edge become selected, and vertex 0
                // is deselected.
                Assert.True(((UIEdge)gf.Graph.GetAllEdges()[0]).Selected);
                Assert.Equal(2, gf.SelectedObjects.Length);
            });
            app.CloseGraph(gf);
        }

        [Fact]
        public void FindCliquesFromTheMenuMarksTheClique()
        {
            // The edges form the triangle 0-1-2 plus a pendant edge 2-3. The clique's edges should
            // be marked, the pendant edge should not, and the tab should show unsaved changes.
            GraphForm gf = Document(GraphTypes.Undirected, Circle(4), 0, 1, 1, 2, 2, 0, 2, 3);
            RunFromMenu(gf, "Find Clique(s)");
            app.Ui(() =>
            {
                Graph g = gf.Graph;
                Assert.True(((UIEdge)g[g[0], g[1]]).Marked);
                Assert.True(((UIEdge)g[g[2], g[0]]).Marked);
                Assert.False(((UIEdge)g[g[2], g[3]]).Marked);
                Assert.EndsWith("*", gf.TabText);
            });
            app.CloseGraph(gf);
        }

        [Fact]
        public void VertexColoringWithNoPausingReportsTheChromaticNumber()
        {
            // NoPausing is a global setting read on the UI thread. It is turned off again at the
            // end so later tests run with pauses.
            app.Ui(() => ApplicationCore.Settings.NoPausing = true);
            // A cycle of five vertices is odd, so it needs three colours.
            GraphForm gf = Document(GraphTypes.Undirected, Circle(5), 0, 1, 1, 2, 2, 3, 3, 4, 4, 0);
            RunFromMenu(gf, "Graph Coloring", "Vertex Coloring");
            object report = LastReport();
            // ChromaticNumber is read by reflection from the report object that the report window
            // shows.
            Assert.Equal(3, report.GetType().GetProperty("ChromaticNumber").GetValue(report, null));
            Assert.Same(gf.Graph, ((IGraphReport)report).Graph);
            app.Ui(() => ApplicationCore.Settings.NoPausing = false);
            app.CloseGraph(gf);
        }

        [Fact]
        public void PauseHoldsARunningAlgorithmUntilResume()
        {
            // The edges 0-1 and 1-2 form a path. The pausing run colours one vertex at a time.
            GraphForm gf = Document(GraphTypes.Undirected, Circle(3), 0, 1, 1, 2);
            Color uncoloured = gf.Graph[0].Color;
            // Counts the vertices whose colour differs from vertex 0's colour before the run.
            Func<int> coloured = () => app.Ui(() => Enumerable.Range(0, 3).Count(i => gf.Graph[i].Color != uncoloured));
            app.Ui(() =>
            {
                Assert.True(gf.Apply(new GraphColoring.VertexColoring()));
                // While the colouring runs, the document refuses a second algorithm, and Apply
                // returns false.
                Assert.False(gf.Apply(new Rearrange()));
            });
            // A vertex coloured: the algorithm is in the timed wait after it.
            ProgramFixture.WaitFor(() => coloured() == 1, 10);
            // Pause is pressed while the algorithm is in its wait. Over the next 2.5 seconds no
            // further vertex may be coloured, yet the worker thread is still alive, so the run is
            // held rather than finished.
            app.Ui(() => app.Main.btnPause_Click(app.Main, System.EventArgs.Empty));
            System.Threading.Thread.Sleep(2500);
            Assert.Equal(1, coloured());
            Assert.True(ProgramFixture.Field<System.Threading.Thread>(gf, "worker").IsAlive);
            app.Ui(() =>
            {
                Assert.True(app.Main.ButtonState.PauseActive);
                Assert.True(app.Main.ButtonState.PauseEnabled);
                // A second click on the same button resumes, and the run then colours all three
                // vertices.
                app.Main.btnPause_Click(app.Main, System.EventArgs.Empty);
            });
            app.WaitForAlgorithm(gf);
            Assert.False(gf.Paused);
            Assert.Equal(3, coloured());
            app.CloseGraph(gf);
        }

        /// <summary>
        /// A plug-in algorithm whose Apply always throws. With Target All, no graph-type check
        /// refuses it before it runs.
        /// </summary>
        class Failing : IGraphAlgorithm
        {
            public string DisplayName { get { return "Failing"; } }
            public GraphTypes Target { get { return GraphTypes.All; } }
            public IGraphReport Apply(Graph graph, IGraphContext context) { throw new System.InvalidOperationException("plug-in failed"); }
        }

        [Fact]
        public void AFailingAlgorithmIsReportedInTheOutput()
        {
            GraphForm gf = app.NewGraph(GraphTypes.Directed);
            // Registered before Apply so the watcher is already polling when the error message box
            // appears.
            Func<string> title = app.AnswerDialog(DialogResult.OK);
            app.Ui(() => Assert.True(gf.Apply(new Failing())));
            app.WaitForAlgorithm(gf);
            ProgramFixture.WaitFor(() => title() != null, 10);
            Assert.Equal("Flexivert", title());
            app.Ui(() =>
            {
                OutputForm output = ProgramFixture.Field<OutputForm>(app.Main, "frmOutput");
                // Switches the output window to its System target, whose text box is expected to
                // hold the exception message.
                output.Target = OutputForm.Targets.System;
                Assert.Contains("plug-in failed", output.Controls.OfType<TextBox>().First().Text);
            });
            app.CloseGraph(gf);
        }

        [Fact]
        public void CoreAlgorithmOpensItsGraphAsASecondDocument()
        {
            GraphForm gf = Document(GraphTypes.Undirected, Circle(4), 0, 1, 1, 2, 2, 0, 2, 3);
            // The core algorithm opens its result as a new document, which becomes the last in
            // Documents.
            int before = app.Ui(() => app.Dock.Documents.Length);
            RunFromMenu(gf, "Core Algorithm");
            GraphForm second = app.Ui(() => (GraphForm)app.Dock.Documents.Last());
            Assert.Equal(before + 1, app.Ui(() => app.Dock.Documents.Length));
            Assert.NotSame(gf, second);
            // The triangle's vertices are expected to get core number 2 and the pendant vertex 3
            // to get 1. The numbers are read by reflection.
            Assert.Equal(new object[] { 2, 2, 2, 1 }, Enumerable.Range(0, 4).Select(i => second.Graph[i].GetType().GetProperty("CoreNumber").GetValue(second.Graph[i], null)));
            app.CloseGraph(second);
            app.CloseGraph(gf);
        }

        [Fact]
        public void InsertingACompleteGraph()
        {
            GraphForm gf = app.NewGraph(GraphTypes.Undirected);
            // The Complete Graph menu item's Tag holds the generator object.
            IGraphGenerator complete = app.Ui(() => (IGraphGenerator)ProgramFixture.Field<ToolStripMenuItem>(app.Main, "mnuGenerators")
                .DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == "Complete Graph").Tag);
            // The plug-in is loaded from plugins/, not the test's copy of its assembly.
            complete.GetType().GetProperty("Vertices").SetValue(complete, 4, null);
            // Clicks the accept button of the dialog that Insert shows, so Insert returns with the
            // vertex count already set.
            app.OnDialog(f =>
            {
                ((Button)f.AcceptButton).PerformClick();
                return true;
            });
            app.Ui(() => gf.Insert(complete));
            Assert.Equal(4, gf.Graph.VertexCount);
            // A complete graph on 4 vertices has 4·3/2 = 6 edges.
            Assert.Equal(6, gf.Graph.GetAllEdges().Count);
            app.CloseGraph(gf);
        }

        [Fact]
        public void RegularGraphRefusesWrongInputsWithAMessage()
        {
            GraphForm gf = app.NewGraph(GraphTypes.Undirected);
            foreach (int[] input in new[] { new[] { 3, 3 }, new[] { 5, 3 } })
            {
                // Each input needs a watcher of its own, because one OnDialog answers only one
                // dialog.
                Func<string> shown = app.AnswerDialog(DialogResult.OK);
                Flexivert.Plugins.RegularGraph.RegularGraph gen = new Flexivert.Plugins.RegularGraph.RegularGraph { VertexCount = input[0], Order = input[1] };
                // Both inputs are expected to be refused: InsertInto returns false after showing a
                // message, and it adds no vertices.
                Assert.False(app.Ui(() => gen.InsertInto(gf.Graph, new RectangleF(0, 0, 200, 200))));
                Assert.NotNull(shown());
                Assert.Equal(0, gf.Graph.VertexCount);
            }
            app.CloseGraph(gf);
        }

        [Fact]
        public void AnAlgorithmForAnotherGraphTypeIsRefused()
        {
            GraphForm gf = Document(GraphTypes.Directed, Circle(3), 0, 1, 1, 2, 2, 0);
            // Running an algorithm on a graph type it does not target is expected to show a
            // message titled Flexivert and mark nothing.
            Func<string> title = app.AnswerDialog(DialogResult.OK);
            RunFromMenu(gf, "Find Clique(s)");
            Assert.Equal("Flexivert", title());
            Assert.DoesNotContain(gf.Graph.GetAllEdges(), e => ((UIEdge)e).Marked);
            app.CloseGraph(gf);
        }

        [Fact]
        public void OpenXmlAndXlsThenSaveAsSvgAndXml()
        {
            string dir = Path.Combine(Path.GetTempPath(), "flexivert-open");
            Directory.CreateDirectory(dir);
            // The file contents come from the graph model and saver plug-ins directly, without the
            // UI.
            Graph g = AlgorithmTests.Make(false, 3, 0, 1, 1, 2);
            new GraphLab.GraphLabGML { PluginManager = new TestPluginManager() }.Save(g, Path.Combine(dir, "a.xml"));
            new FVExcelFile.XLS { PluginManager = new TestPluginManager() }.Save(g, Path.Combine(dir, "b.xls"));
            // The second pass writes c.svg and d.xml again over the first pass's files.
            foreach (string name in new[] { "a.xml", "b.xls" })
            {
                string file = Path.Combine(dir, name);
                app.Ui(() => app.Main.OpenFile(file));
                GraphForm gf = app.Ui(() => (GraphForm)app.Dock.ActiveDocument);
                Assert.Equal(file, gf.FileName);
                Assert.Equal(3, gf.Graph.VertexCount);
                Assert.Equal(2, gf.Graph.GetAllEdges().Count);

                app.Ui(() =>
                {
                    // Marks the document unsaved so the title marker tells an export apart from a
                    // save.
                    gf.SetSaved(false);
                    // Saving to .svg leaves FileName and the " *" marker as they were. Saving to
                    // .xml makes d.xml the document's file and clears the marker.
                    Assert.True((bool)ProgramFixture.Call(app.Main, "SaveFile", gf, Path.Combine(dir, "c.svg")));
                    Assert.Equal(file, gf.FileName);
                    Assert.EndsWith("*", gf.TabText);
                    Assert.True((bool)ProgramFixture.Call(app.Main, "SaveFile", gf, Path.Combine(dir, "d.xml")));
                    Assert.Equal(Path.Combine(dir, "d.xml"), gf.FileName);
                    Assert.Equal("d.xml", gf.TabText);
                });
                Assert.True(File.Exists(Path.Combine(dir, "c.svg")));
                app.CloseGraph(gf);
            }
        }

        [Fact]
        public void CancellingTheCloseOfAnUnsavedGraphKeepsItOpen()
        {
            GraphForm gf = app.NewGraph(GraphTypes.Directed);
            // The close question is answered with Cancel, so Close leaves the document open and
            // undisposed.
            Func<string> question = app.AnswerDialog(DialogResult.Cancel);
            app.Ui(() =>
            {
                gf.SetSaved(false);
                gf.Close();
            });
            Assert.Equal("Flexivert", question());
            Assert.False(gf.IsDisposed);
            Assert.Contains(gf, app.Ui(() => app.Dock.Documents));
            // CloseGraph marks the document saved first, so this close asks nothing and disposes
            // the form.
            app.CloseGraph(gf);
            Assert.True(gf.IsDisposed);
        }
    }
}
