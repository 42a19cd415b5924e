/*
 * Drives the main window's scripting features through the shared ProgramFixture and checks their
 * effect on the active graph. The tests cover running a quick script, reporting a compile error in
 * the error list, replacing a graph macro, saving a quick script as a toolbar action, and opening
 * a script file. Each test opens its own graph and closes it at the end. Every call into the forms
 * goes through app.Ui.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Flexivert.UI;
using Xunit;

namespace Flexivert.Tests
{
    /// <summary>
    /// Tests in the "Program" collection share one fixture, and xUnit runs them one at a time, so
    /// each test must close the graph it opened.
    /// </summary>
    [Collection("Program")]
    public class ScriptingTests
    {
        readonly ProgramFixture app;

        public ScriptingTests(ProgramFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Runs the compile command as if its menu item were clicked, on the UI thread.
        /// </summary>
        void Compile()
        {
            app.Ui(() => app.Main.mnuCompile_Click(app.Main, System.EventArgs.Empty));
        }

        [Fact]
        public void QuickScriptAddsVerticesAndAnEdgeToTheActiveGraph()
        {
            GraphForm gf = app.NewGraph(GraphTypes.Undirected);
            // The script places three vertices at x = 0, 50 and 100, all at y = 20, then joins the
            // first vertex to the third.
            app.Ui(() => app.Main.PasteNewScript(
                "for (int i = 0; i < 3; i++)\n    graph.AddVertex(new UIVertex(50 * i, 20));\ngraph.AddEdge(new UIEdge(graph[0], graph[2]));\napp.Out.WriteLine(\"done\");"));
            Compile();
            Assert.Equal(3, gf.Graph.VertexCount);
            // The edge was added from vertex 0 to vertex 2 but is looked up from 2 to 0, which
            // only works because the graph is undirected.
            Assert.NotNull(gf.Graph[gf.Graph[2], gf.Graph[0]]);
            app.CloseGraph(gf);
        }

        [Fact]
        public void ACompileErrorOnTheSecondLineFillsTheErrorList()
        {
            GraphForm gf = app.NewGraph(GraphTypes.Undirected);
            // Registered before compiling so the alert that reports the failure is closed with OK;
            // calling alert() afterwards returns its caption.
            Func<string> alert = app.AnswerDialog(DialogResult.OK);
            app.Ui(() => app.Main.PasteNewScript("int a = 1;\nint b = a +;"));
            Compile();
            Assert.Equal("Quick Script", alert());
            app.Ui(() =>
            {
                ErrorList errors = ProgramFixture.Field<ErrorList>(app.Main, "frmErrors");
                ListView list = ProgramFixture.Field<ListView>(errors, "lstErrors");
                Assert.NotEmpty(list.Items);
                ListViewItem first = list.Items[0];
                Assert.Equal("2", first.SubItems[3].Text);
                first.Selected = true;
                ProgramFixture.Call(errors, "lstErrors_DoubleClick", list, System.EventArgs.Empty);
                RichTextBox box = ProgramFixture.Field<ScriptForm>(app.Main, "frmScript").Editor.Controls.OfType<RichTextBox>().First();
                // Double-clicking the error moves the caret to the error, with a 1-based column.
                // If the column were 12, the caret would sit at 11 + 12 - 1 = 22.
                Assert.Equal("int a = 1;\n".Length + int.Parse(first.SubItems[4].Text) - 1, box.SelectionStart);
            });
            app.CloseGraph(gf);
        }

        [Fact]
        public void AGraphMacroIsAttachedAndReplaced()
        {
            // The doubled braces are literal braces for string.Format, and {0} becomes the macro's
            // number. Attach appends that number to the description, and Detach appends " detached
            // ".
            const string code = "using Flexivert; using Flexivert.Runtime;\n" +
                "public class Macro{0} : IGraphRuntime {{ Graph g;\n" +
                "  public void Attach(Graph graph) {{ g = graph; g.Description = (g.Description ?? \"\") + \"{0}\"; }}\n" +
                "  public void Detach() {{ g.Description += \" detached \"; }} }}";
            GraphForm gf = app.NewGraph(GraphTypes.Directed);
            // A new graph's code is the language's default, which compiles as it is.
            app.Ui(() => app.Main.ShowWindow(FlexivertWindows.Document));
            Compile();
            Assert.Equal("GraphMacro", gf.Macro.GetType().Name);
            // Compiling Macro2 must detach Macro1 before attaching the new macro. The description
            // grows from "1" to "1 detached " and then to "1 detached 2".
            foreach (string n in new[] { "1", "2" })
            {
                app.Ui(() =>
                {
                    gf.MacroCode = string.Format(code, n);
                    app.Main.ShowWindow(FlexivertWindows.Document);
                });
                Compile();
            }
            Assert.Equal("1 detached 2", gf.Graph.Description);
            Assert.Equal("Macro2", gf.Macro.GetType().Name);
            app.Ui(() => gf.Document.Close());
            app.CloseGraph(gf);
        }

        [Fact]
        public void ASavedQuickScriptBecomesAScriptActionThatRuns()
        {
            GraphForm gf = app.NewGraph(GraphTypes.Undirected);
            app.OnDialog(f =>
            {
                // Fills the name box of the save dialog and accepts it, which decides the file
                // name checked below.
                f.Controls.OfType<TextBox>().First().Text = "add-a-vertex";
                ((Button)f.AcceptButton).PerformClick();
                return true;
            });
            app.Ui(() =>
            {
                app.Main.PasteNewScript("graph.AddVertex(new UIVertex(5, 5));");
                app.Main.saveToolStripMenuItem_Click(app.Main, System.EventArgs.Empty);
            });
            Assert.True(File.Exists(Path.Combine(app.Dir, "scripts/add-a-vertex.fvs")));
            app.Ui(() =>
            {
                // The saved script appears under the Scripts category. Clicking a button created
                // from it runs the script on the active graph.
                IToolButton action = ApplicationCore.ToolbarActions[ActionCategories.Scripts].First(b => b.DisplayName == "add-a-vertex");
                action.Create().PerformClick();
            });
            Assert.Equal(1, gf.Graph.VertexCount);
            app.CloseGraph(gf);
        }

        [Fact]
        public void OpeningAScriptFileRunsIt()
        {
            GraphForm gf = app.NewGraph(GraphTypes.Undirected);
            string file = Path.Combine(Path.GetTempPath(), "two-vertices.fvs");
            File.WriteAllText(file, "graph.AddVertex(new UIVertex(1, 1));\ngraph.AddVertex(new UIVertex(9, 9));");
            // Opening the file raises a question, and answering Yes lets the script run.
            app.AnswerDialog(DialogResult.Yes);
            app.Ui(() => app.Main.OpenFile(file));
            Assert.Equal(2, gf.Graph.VertexCount);
            app.CloseGraph(gf);
        }
    }
}
