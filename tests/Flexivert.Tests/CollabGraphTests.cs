/*
 * Runs the collaboration-graph generator end to end against a separate server process that is
 * loaded with a schema and sample data. StartServer picks a free loopback port, launches the
 * server and waits for its ready line. The test then scripts the author dialog through the shared
 * ProgramFixture and checks the resulting graph. The class belongs to the "Program" xUnit
 * collection, so its tests share one fixture instance with the other classes in that collection
 * and do not run in parallel with them.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Flexivert.UI;
using Xunit;

namespace Flexivert.Tests
{
    [Collection("Program")]
    public class CollabGraphTests
    {
        readonly ProgramFixture app;

        public CollabGraphTests(ProgramFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Starts the SQL Server stand-in with CollabGraph's schema and sample data on a free loopback port.
        /// </summary>
        Process StartServer(out int port)
        {
            // Binding to port 0 lets the OS pick a free port; the listener is stopped at once so
            // that the server process can bind the same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The build directory's parent holds the CollabGraph scripts.
            string root = Path.GetDirectoryName(app.Build);
            ProcessStartInfo psi = new ProcessStartInfo("dotnet", string.Format("\"{0}\" {1} \"{2}\" \"{3}\"",
                Path.Combine(app.Build, "SqlServer/SqlServer.dll"), port,
                Path.Combine(root, "CollabGraph/CollabGraph.sql"), Path.Combine(root, "CollabGraph/sample-data.sql")));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            Process server = Process.Start(psi);
            // Blocks until the server prints its first line, so the test does not try to connect
            // before the server is ready.
            Assert.StartsWith("listening", server.StandardOutput.ReadLine());
            return server;
        }

        [Fact]
        public void CollaborationGraphFromTheStandInServer()
        {
            int port;
            Process server = StartServer(out port);
            try
            {
                // A directed graph would show a second edge for the pair asked the other way round.
                GraphForm gf = app.NewGraph(GraphTypes.Directed);
                CollabGraph.CollabGraph gen = new CollabGraph.CollabGraph();
                gen.ConnectionString = "Data Source=127.0.0.1," + port + ";User ID=sa;Password=stand-in";
                List<string> steps = new List<string>();
                app.OnDialog(f =>
                {
                    CheckedListBox list = ProgramFixture.Field<CheckedListBox>(f, "lstAuthors");
                    // Renders the check states as one character per item, x for checked and - for
                    // unchecked.
                    System.Func<string> checks = () => string.Join("", Enumerable.Range(0, list.Items.Count).Select(i => list.GetItemChecked(i) ? "x" : "-"));
                    steps.Add(string.Join(",", list.Items.Cast<object>()));
                    steps.Add(checks());
                    // From all three checked, the expected results are None "---", Invert "xxx",
                    // None "---".
                    foreach (string button in new[] { "btnNone", "btnInvert", "btnNone" })
                    {
                        ProgramFixture.Field<Button>(f, button).PerformClick();
                        steps.Add(checks());
                    }
                    list.SetItemChecked(0, true);
                    // With only the first author checked, the expected "xx-" adds the second
                    // author and leaves the third unchecked.
                    ProgramFixture.Field<Button>(f, "btnRelated").PerformClick();
                    steps.Add(checks());
                    ProgramFixture.Field<Button>(f, "button1").PerformClick();
                    // Returning true tells the fixture the dialog was handled.
                    return true;
                });
                // The generator opens its dialog, so the call runs on the UI thread through the
                // fixture.
                Assert.True(app.Ui(() => gen.InsertInto(gf.Graph, new RectangleF(0, 0, 400, 300))));

                Assert.Equal(new[] { "Ada Lovelace,Charles Babbage,Mary Somerville", "xxx", "---", "xxx", "---", "xx-" }, steps);
                Graph g = gf.Graph;
                Assert.Equal(2, g.VertexCount);
                Assert.Equal(new[] { "Ada Lovelace", "Charles Babbage" }, new[] { g[0].Label, g[1].Label });
                // The one edge between the two chosen authors carries the label "2".
                Assert.Equal("2", g[g[0], g[1]].Label);
                Assert.Single(g.GetAllEdges());
                // On the circle of radius 150 about (160, 160).
                foreach (Vertex v in new[] { g[0], g[1] })
                    Assert.Equal(150, System.Math.Sqrt((v.X - 160) * (v.X - 160) + (v.Y - 160) * (v.Y - 160)), 2);
                app.CloseGraph(gf);
            }
            finally
            {
                // Runs even when an assertion fails, so no server process outlives the test.
                server.Kill();
            }
        }

        [Fact]
        public void AnEmptyConnectionStringAddsNothing()
        {
            Graph g = AlgorithmTests.Make(false, 0);
            // No connection is attempted; the generator reports failure and leaves the graph
            // empty.
            Assert.False(new CollabGraph.CollabGraph().InsertInto(g, new RectangleF(0, 0, 100, 100)));
            Assert.Equal(0, g.VertexCount);
        }
    }
}
