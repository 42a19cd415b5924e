/*
 * Round-trips a small sample graph through the Excel and GraphLab storage managers, and checks the
 * text of SVG and TeX exports. Every manager is built by Manager, which attaches a plug-in manager
 * so that loading can create graphs. Sample holds the fixed positions, labels, colour and curve
 * that each check relies on. The text formats are written under a German culture, so a decimal
 * comma in place of a dot would break a load or a pattern match.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using BasicGraph;
using Flexivert.Plugins;
using Flexivert.UI;
using FVExcelFile;
using GemBox.ExcelLite;
using GraphLab;
using VectorG;
using Xunit;

namespace Flexivert.Tests
{
    /// <summary>
    /// The plug-in manager a storage manager gets from AttachPlugins, with BasicGraph2 as the
    /// default factory.
    /// </summary>
    class TestPluginManager : IFVPluginManager
    {
        public IGraphFactory CreateGraphFactory() { return new BasicGraph2(); }
    }

    public class FileFormatTests
    {
        static T Manager<T>() where T : IGraphStorageManager, new()
        {
            T m = new T();
            // Load needs a graph factory, which the storage manager reaches through this plug-in
            // manager.
            m.PluginManager = new TestPluginManager();
            return m;
        }

        /// <summary>
        /// Three labelled, coloured vertices; 0-1 curved, 1-2 straight.
        /// </summary>
        static Graph Sample(bool directed)
        {
            Graph g = AlgorithmTests.Make(directed, 3, 0, 1, 1, 2);
            for (int i = 0; i < 3; i++)
            {
                // The positions are (30, 50), (70, 57) and (110, 64), which the SVG viewBox check
                // below depends on.
                g[i].X = 30 + 40 * i;
                g[i].Y = 50 + 7 * i;
                g[i].Label = "v" + i;
            }
            g[0].Color = Color.Red;
            UIEdge curved = (UIEdge)g[g[0], g[1]];
            curved.CurveAngle = 0.5f;
            curved.CurveControlPoint = 0.8f;
            curved.Label = "7";
            return g;
        }

        static void AssertSameShape(Graph expected, Graph actual)
        {
            Assert.Equal(expected.Type, actual.Type);
            Assert.Equal(expected.VertexCount, actual.VertexCount);
            for (int i = 0; i < expected.VertexCount; i++)
            {
                Assert.Equal(expected[i].X, actual[i].X, 3);
                Assert.Equal(expected[i].Y, actual[i].Y, 3);
                Assert.Equal(expected[i].Label, actual[i].Label);
            }
            // The sample always has two edges, which are checked by lookup rather than by order.
            Assert.Equal(2, actual.GetAllEdges().Count);
            UIEdge curved = (UIEdge)actual[actual[0], actual[1]];
            Assert.NotNull(actual[actual[1], actual[2]]);
            Assert.Equal(0.5f, curved.CurveAngle, 3);
            Assert.Equal(0.8f, curved.CurveControlPoint, 3);
            Assert.Equal("7", curved.Label);
        }

        /// <summary>
        /// Runs a job under a culture that writes a decimal comma.
        /// </summary>
        static void WithDecimalComma(Action job)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The German culture formats 0.5 as "0,5".
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                job();
            }
            finally
            {
                // Restored in finally, so a failing job does not leave the thread's culture
                // changed for later tests.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ExcelRoundTripOfADirectedGraph()
        {
            string file = Path.GetTempFileName() + ".xls";
            Graph g = Sample(true);
            XLS xls = Manager<XLS>();
            Assert.True(xls.Save(g, file));

            Graph back = xls.Load(file);
            AssertSameShape(g, back);
            // The directed round trip must not add the reverse edge.
            Assert.Null(back[back[1], back[0]]);

            ExcelFile book = new ExcelFile();
            book.LoadXls(file);
            // Row 0 holds headers, so vertex 0's red colour is expected as a double ARGB value in
            // row 1, column 4.
            Assert.Equal(Color.Red.ToArgb(), (double)book.Worksheets[0].Cells[1, 4].Value);
            Assert.Null(book.Worksheets[0].Cells[1, 9].Value);

            ExcelFile oneSheet = new ExcelFile();
            oneSheet.Worksheets.Add("Vertices").Cells[0, 0].Value = "Column";
            oneSheet.SaveXls(file);
            // A workbook with only a Vertices sheet is not a graph file, and Load returns null for
            // it.
            Assert.Null(xls.Load(file));
            File.Delete(file);
        }

        [Fact]
        public void GraphLabRoundTripOfDirectedAndUndirectedGraphs()
        {
            foreach (bool directed in new[] { true, false })
            {
                string file = Path.GetTempFileName() + ".xml";
                Graph g = Sample(directed);
                GraphLabGML gml = Manager<GraphLabGML>();
                WithDecimalComma(() =>
                {
                    Assert.True(gml.Save(g, file));
                    // Both saving and loading run under the comma culture, so both directions must
                    // use a culture-independent format.
                    AssertSameShape(g, gml.Load(file));
                });
                File.Delete(file);
            }
        }

        [Fact]
        public void SvgExportDrawsACirclePerVertexAndAPathPerEdge()
        {
            string file = Path.GetTempFileName() + ".svg";
            WithDecimalComma(() => Assert.True(Manager<SVG>().Save(Sample(true), file)));
            string svg = File.ReadAllText(file);
            // One circle per vertex, and only vertex 0 is filled red.
            Assert.Equal(3, Regex.Matches(svg, "<circle ").Count);
            Assert.Contains("fill=\"#ff0000\"", svg);
            // From the lowest point less size and margin, (19, 39), to the highest plus them, (121, 75).
            Assert.Contains("viewBox=\"19 39 102 36\"", svg);
            // The pattern allows only digits and dots in coordinates, so any comma written under
            // the German culture would make a path fail to match.
            Assert.Equal(2, Regex.Matches(svg, @"<path d=""M[\d.]+,[\d.]+ Q[\d.]+,[\d.]+ [\d.]+,[\d.]+"" fill=""none"" stroke=""black"" stroke-width=""1.5"" />").Count);
            File.Delete(file);
        }

        [Fact]
        public void TexExportPutsVerticesAndDrawsArrowsOnlyWhenDirected()
        {
            foreach (bool directed in new[] { true, false })
            {
                string file = Path.GetTempFileName() + ".tex";
                WithDecimalComma(() => Assert.True(Manager<TEX>().Save(Sample(directed), file)));
                string tex = File.ReadAllText(file);
                // The unit length must use a dot even under the comma culture.
                Assert.Matches(@"\\unitlength \d+\.\d+mm", tex);
                Assert.Equal(3, Regex.Matches(tex, @"\\put\(-?\d+,-?\d+\)\{\\circle\*").Count);
                // The two edges give six bezier commands when directed and two when undirected.
                Assert.Equal(directed ? 6 : 2, Regex.Matches(tex, @"\\bezier").Count);
                File.Delete(file);
            }
        }
    }
}
