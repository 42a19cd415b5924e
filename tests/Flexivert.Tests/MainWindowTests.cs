/*
 * Checks the main window as the fixture started it: menus and toolbars filled from plug-ins and
 * config, docked tool windows, and the plug-in moved out of installs/. It also checks toolbar
 * visibility and layout kept in config/toolbars.xml, options written to config/settings.xml, and a
 * button added by customizing. Other tests cover a command line handed over from another launch,
 * the unhandled-exception dialog and the About box. Private handlers are called by name through
 * ProgramFixture.Call with the arguments their events would pass, and dialogs they open are
 * answered through OnDialog. These tests share one program with the document tests.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AIMS.Libraries.Forms.Docking;
using Flexivert.Runtime;
using Flexivert.UI;
using Xunit;

namespace Flexivert.Tests
{
    [Collection("Program")]
    public class MainWindowTests
    {
        readonly ProgramFixture app;

        public MainWindowTests(ProgramFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// First throws if no menu item has the text.
        /// </summary>
        static ToolStripMenuItem Item(ToolStripItemCollection items, string text)
        {
            return items.OfType<ToolStripMenuItem>().First(i => i.Text == text);
        }

        ToolStrip Strip(string name)
        {
            // Toolbars are found by their Text among the top panel's ToolStrips.
            return app.Main.toolStripContainer1.TopToolStripPanel.Controls.OfType<ToolStrip>().First(s => s.Text == name);
        }

        [Fact]
        public void StartFillsMenusToolbarsAndToolWindows()
        {
            app.Ui(() =>
            {
                ToolStripItemCollection algorithms = app.Main.mnuAlgorithms.DropDownItems;
                // A non-null Tag shows that the item carries its plug-in object. The document
                // tests cast such a Tag to IGraphGenerator.
                Assert.NotNull(Item(Item(algorithms, "Graph Setup").DropDownItems, "Auto-number Vertices").Tag);
                Assert.NotNull(Item(Item(algorithms, "Minimum Spanning Tree").DropDownItems, "Kruskal").Tag);
                ToolStripItemCollection generators = ProgramFixture.Field<ToolStripMenuItem>(app.Main, "mnuGenerators").DropDownItems;
                Assert.NotNull(Item(Item(generators, "Publication Graphs").DropDownItems, "Collaboration Graph").Tag);

                // The expected button counts of the three toolbars after the start.
                Assert.Equal(8, Strip("Standard").Items.Count);
                Assert.Equal(5, Strip("View").Items.Count);
                Assert.Equal(5, Strip("Algorithms").Items.Count);

                // The properties window is expected docked at the left, and the output, error and
                // script windows at the bottom.
                Assert.Equal(DockState.DockLeft, ProgramFixture.Field<DockableWindow>(app.Main, "frmProps").DockState);
                foreach (string window in new[] { "frmOutput", "frmErrors", "frmScript" })
                    Assert.Equal(DockState.DockBottom, ProgramFixture.Field<DockableWindow>(app.Main, window).DockState);
            });
        }

        [Fact]
        public void StartMovesAPluginFromInstallsAndRunsTheUpdater()
        {
            // The fixture placed RegularGraph.dll in installs/ as RegularGraph.fvp. After the
            // start it is expected in plugins/, with installs/ left empty.
            Assert.True(File.Exists(Path.Combine(app.Dir, "plugins/RegularGraph.fvp")));
            Assert.Empty(Directory.GetFiles(Path.Combine(app.Dir, "installs")));
            app.Ui(() =>
            {
                ToolStripItemCollection generators = ProgramFixture.Field<ToolStripMenuItem>(app.Main, "mnuGenerators").DropDownItems;
                Assert.NotNull(Item(generators, "Regular Graph").Tag);
                // The updater ran and the start went on to its end without an error.
                Assert.True(ApplicationCore.Settings.CheckForUpdates);
                OutputForm output = ProgramFixture.Field<OutputForm>(app.Main, "frmOutput");
                // The System target's text box holds the program's messages, which must contain no
                // load failure and no stack trace from ApplicationCore.
                output.Target = OutputForm.Targets.System;
                Assert.DoesNotContain("could not be loaded", output.Controls.OfType<TextBox>().First().Text);
                Assert.DoesNotContain("at Flexivert.ApplicationCore", output.Controls.OfType<TextBox>().First().Text);
            });
        }

        [Fact]
        public void ViewToolbarMenuHidesAndShowsAToolbar()
        {
            ToolStripMenuItem menu = app.Main.toolBarToolStripMenuItem;
            app.Ui(() =>
            {
                // The drop-down handler is raised by hand, as opening the View menu would raise
                // it, before the toolbar list is looked up.
                ProgramFixture.Call(app.Main, "viewMenu_DropDownOpening", app.Main, System.EventArgs.Empty);
                Item(menu.DropDownItems, "View").PerformClick();
                Assert.False(Strip("View").Visible);
                // Saves now so the file read below holds the hidden state.
                ApplicationCore.SaveToolbars(ApplicationCore.ToolbarManager);
            });
            Assert.Contains("name=\"View\" left=", File.ReadAllText(Path.Combine(app.Dir, "config/toolbars.xml")));
            Assert.Contains("visible=\"False\"", File.ReadAllText(Path.Combine(app.Dir, "config/toolbars.xml")));
            app.Ui(() =>
            {
                // The context menu's Opening handler is raised by hand before its View item is
                // clicked to show the toolbar again.
                ProgramFixture.Call(app.Main, "mnuToolbarContext_Opening", app.Main, new System.ComponentModel.CancelEventArgs());
                Item(app.Main.mnuToolbarContext.Items, "View").PerformClick();
                Assert.True(Strip("View").Visible);
            });
        }

        [Fact]
        public void ToolbarsLieSideBySideAndKeepTheirPlacesWhenTheWindowIsGone()
        {
            app.Ui(() =>
            {
                // Each toolbar must start at or right of the previous one's right edge, not on a
                // row below it.
                ToolStrip[] strips = { Strip("Standard"), Strip("View"), Strip("Algorithms") };
                for (int i = 1; i < strips.Length; i++)
                    Assert.True(strips[i].Left >= strips[i - 1].Right, strips[i].Text + " lies under " + strips[i - 1].Text);
            });
            // A separate ToolbarManager with two toolbars at fixed locations, rendered into a
            // fresh window.
            UI.ToolbarManager tbm = new UI.ToolbarManager();
            tbm.AddToolBar(new Toolbar("First") { Location = new Point(3, 0) });
            tbm.AddToolBar(new Toolbar("Second") { Location = new Point(400, 0) });
            Point[] shown = app.Ui(() =>
            {
                using (Form window = new Form())
                {
                    ToolStripContainer container = new ToolStripContainer { Dock = DockStyle.Fill };
                    window.Controls.Add(container);
                    window.Show();
                    tbm.RenderToolStrip(container);
                    // The rendered locations are copied out as Points before the using block
                    // disposes the window.
                    return tbm.Items.Select(t => container.TopToolStripPanel.Controls.Cast<Control>().First(s => s.Text == t.Name).Location).ToArray();
                }
            });
            // Rendering must leave each toolbar where its stored Location says.
            Assert.Equal(shown, tbm.Items.Select(t => t.Location).ToArray());
        }

        [Fact]
        public void TheNewButtonOpensTheGraphTypeThatTheOptionsSay()
        {
            foreach (bool undirected in new[] { true, false })
            {
                GraphForm gf = app.Ui(() =>
                {
                    int before = app.Dock.Documents.Length;
                    ApplicationCore.Settings.UndirectedDefault = undirected;
                    ((ToolStripSplitButton)Strip("Standard").Items[0]).PerformButtonClick();
                    Assert.Equal(before + 1, app.Dock.Documents.Length);
                    return (GraphForm)app.Dock.ActiveDocument;
                });
                Assert.Equal(undirected ? GraphTypes.Undirected : GraphTypes.Directed, gf.Graph.Type);
                app.CloseGraph(gf);
            }
        }

        [Fact]
        public void AnExceptionInAHandlerIsShownAndTheProgramGoesOn()
        {
            bool shown = false;
            app.OnDialog(f =>
            {
                // The exception from Paint is expected to reach a ThreadExceptionDialog. Answering
                // it with Ignore lets the program go on.
                shown = f is ThreadExceptionDialog;
                f.DialogResult = DialogResult.Ignore;
                return true;
            });
            Label label = new Label();
            label.Paint += delegate
            {
                // The label disposes itself before throwing, so it is not painted again and the
                // exception is raised only once.
                label.Dispose();
                throw new InvalidOperationException("raised in a handler");
            };
            app.Ui(() => app.Main.Controls.Add(label));
            ProgramFixture.WaitFor(() => shown, 30);
            // A new document opened after the dialog shows that the UI thread still handles calls.
            GraphForm gf = app.NewGraph(GraphTypes.Directed);
            Assert.True(app.Ui(() => app.Main.Visible && label.IsDisposed));
            app.CloseGraph(gf);
        }

        [Fact]
        public void OptionsChangeTheDefaultGraphTypeForTheNextStart()
        {
            app.OnDialog(f =>
            {
                // Index 1 of the default graph type box is expected to set UndirectedDefault.
                ProgramFixture.Field<ComboBox>(f, "cbDefGT").SelectedIndex = 1;
                ProgramFixture.Field<Button>(f, "btnOK").PerformClick();
                return true;
            });
            app.Ui(() => ProgramFixture.Call(app.Main, "optionsToolStripMenuItem_Click", app.Main, System.EventArgs.Empty));
            string file = Path.Combine(app.Dir, "config/settings.xml");
            // The file is read back with a new Settings, so the values checked are the ones on
            // disk. CheckForUpdates must survive the save.
            Assert.True(new Settings(file).UndirectedDefault);
            Assert.True(new Settings(file).CheckForUpdates);
            app.Ui(() =>
            {
                // Restores the default graph type for the other tests and saves it.
                ApplicationCore.Settings.UndirectedDefault = false;
                ApplicationCore.Settings.Save();
            });
        }

        [Fact]
        public void CustomizeAddsAButtonThatIsLoadedAgain()
        {
            app.OnDialog(f =>
            {
                CustomizeForm c = (CustomizeForm)f;
                // Adds the Kruskal action from the Algorithms category to the View toolbar, then
                // closes the dialog.
                c.cbToolbars.SelectedItem = "View";
                c.lstCategories.SelectedIndex = (int)ActionCategories.Algorithms;
                c.AddButton((IToolButton)c.lstActions.Items.Cast<IToolButton>().First(b => b.Name == "MSTAlgorithms.Kruskal"));
                c.Close();
                return true;
            });
            app.Ui(() => ProgramFixture.Call(app.Main, "customizeToolStripMenuItem_Click", app.Main, System.EventArgs.Empty));
            app.Ui(() =>
            {
                // View grows from its 5 buttons to 6.
                Assert.Equal(6, Strip("View").Items.Count);
                ApplicationCore.SaveToolbars(ApplicationCore.ToolbarManager);
                // LoadToolbars is a static member reached through the Type, and it reads the file
                // that was just saved.
                UI.ToolbarManager loaded = (UI.ToolbarManager)ProgramFixture.Call(typeof(ApplicationCore), "LoadToolbars");
                Assert.Contains(loaded.Items.First(t => t.Name == "View").Items, b => b.Name == "MSTAlgorithms.Kruskal");
            });
        }

        [Fact]
        public void ACommandLineFromAnotherLaunchIsOpenedAndRemembered()
        {
            // A launch that cannot own the channel (under Mono, none can) is told so, not thrown at.
            FlexivertIpc.RegisterAsMain();
            Assert.False(FlexivertIpc.RegisterAsMain());

            string file = Path.Combine(Path.GetTempPath(), "from-command-line.xml");
            new GraphLab.GraphLabGML { PluginManager = new TestPluginManager() }.Save(AlgorithmTests.Make(true, 2, 0, 1), file);
            // The file name is passed in quotes, as in a command line. The document opens later,
            // so the test waits for it.
            new FlexivertObject().ProcessCommandLine("Flexivert.exe \"" + file + "\"");
            ProgramFixture.WaitFor(() => app.Ui(() => app.Dock.Documents.OfType<GraphForm>().Any(g => g.FileName == file)), 10);
            GraphForm gf = app.Ui(() => app.Dock.Documents.OfType<GraphForm>().First(g => g.FileName == file));
            Assert.Equal(2, gf.Graph.VertexCount);
            Assert.Equal(GraphTypes.Directed, gf.Graph.Type);

            // Closing the window saves the recent list (Program calls SaveSettings after it).
            app.Ui(() => ApplicationCore.SaveSettings());
            // The opened file must be among the recent files written to config/recent.xml.
            Assert.Contains(file, File.ReadAllText(Path.Combine(app.Dir, "config/recent.xml")));
            app.CloseGraph(gf);
        }

        [Fact]
        public void HelpAboutOpens()
        {
            bool shown = false;
            app.OnDialog(f =>
            {
                // shown is set before the watcher closes the dialog, and the click call returns
                // only after the dialog is closed.
                shown = f is About;
                f.Close();
                return true;
            });
            app.Ui(() => ProgramFixture.Call(app.Main, "aboutToolStripMenuItem_Click", app.Main, System.EventArgs.Empty));
            Assert.True(shown);
        }
    }
}
