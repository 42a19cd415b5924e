/*
 * Exercises the graph algorithms, graph generators and toolbar actions directly on graphs built in
 * memory, with no program window. Make builds every test graph from vertices on a line and index
 * pairs, and TestContext stands in for the window an algorithm receives, so each run is
 * synchronous and its redraws can be counted. Each test applies one algorithm or generator and
 * then checks edge marks, vertex colours, labels, positions or counts against values worked out by
 * hand for that small graph.
 */
using System.Collections.Generic;
using System.Drawing;
using BasicGraph;
using Core;
using Flexivert;
using Flexivert.Plugins;
using Flexivert.Plugins.RegularGraph;
using Flexivert.UI;
using FVBasicAlg;
using GraphColoring;
using MSTAlgorithms;
using Xunit;

namespace Flexivert.Tests
{
    /// <summary>
    /// A graph window for algorithms run outside the program: it counts redraws and never waits.
    /// </summary>
    class TestContext : IGraphContext
    {
        /// <summary>
        /// Incremented by each Redraw call, so a test can check how often an algorithm asked for a
        /// repaint.
        /// </summary>
        public int Redraws;
        public void Redraw() { Redraws++; }
        /// <summary>
        /// Returns at once, so an algorithm that pauses between steps runs through with no delay.
        /// </summary>
        public void Pause(int ms, bool breakable) { }
        public IGraphFactory GenerateGraphFactory() { return new BasicGraph2(); }
    }

    public class AlgorithmTests
    {
        /// <summary>
        /// A graph of n vertices on a line, joined as the pairs of indexes say.
        /// </summary>
        internal static Graph Make(bool directed, int n, params int[] pairs)
        {
            // Both graph types share a BasicGraph2 store; the cast lets the conditional pick
            // either subclass.
            Graph g = directed ? (Graph)new DirectedGraph(new BasicGraph2()) : new UndirectedGraph(new BasicGraph2());
            for (int i = 0; i < n; i++)
                g.AddVertex(new UIVertex(10 * i, 0));
            // Pairs are read two at a time, and g[index] looks up vertices added above, so every
            // index must be below n.
            for (int i = 0; i < pairs.Length; i += 2)
                g.AddEdge(new UIEdge(g[pairs[i]], g[pairs[i + 1]]));
            return g;
        }

        static bool Marked(Graph g, int a, int b)
        {
            // The indexer with two vertices returns the edge between them, which the tests
            // elsewhere expect to be null when no edge exists.
            return ((UIEdge)g[g[a], g[b]]).Marked;
        }

        [Fact]
        public void CliquesMarkTheK4AndNotThePendantEdge()
        {
            // Vertices 0–3 form a K4, and edge 3–4 hangs off it.
            Graph g = Make(false, 5, 0, 1, 0, 2, 0, 3, 1, 2, 1, 3, 2, 3, 3, 4);
            new Cliques().Apply(g, new TestContext());
            // Every edge between two of vertices 0–3 is expected to be marked, and only the
            // pendant edge 3–4 is expected to be unmarked.
            foreach (Edge e in g.GetAllEdges())
                Assert.Equal(e.first != g[4] && e.second != g[4], ((UIEdge)e).Marked);

            // There is no 5-clique, and the marks from the first run are expected to be gone
            // afterwards.
            new Cliques { Order = 5 }.Apply(g, new TestContext());
            Assert.DoesNotContain(g.GetAllEdges(), e => ((UIEdge)e).Marked);
        }

        [Fact]
        public void ComplementOfDirectedAndUndirectedGraphs()
        {
            Graph u = Make(false, 3, 0, 1);
            new Complement().Apply(u, new TestContext());
            // Of the three vertex pairs, only 0–1 was joined, so the complement keeps 0–2 and 1–2;
            // the lookup of 2–1 shows that undirected edges are found in either order.
            Assert.Equal(2, u.GetAllEdges().Count);
            Assert.Null(u[u[0], u[1]]);
            Assert.NotNull(u[u[0], u[2]]);
            Assert.NotNull(u[u[2], u[1]]);

            Graph d = Make(true, 3, 0, 1);
            new Complement().Apply(d, new TestContext());
            // Three vertices give 3·2 = 6 ordered pairs, and removing the existing 0→1 leaves 5,
            // including the reverse edge 1→0.
            Assert.Equal(5, d.GetAllEdges().Count);
            Assert.Null(d[d[0], d[1]]);
            Assert.NotNull(d[d[1], d[0]]);
        }

        [Fact]
        public void AutoNumberingAndRearrangingOntoACircle()
        {
            Graph g = Make(false, 4);
            new OrderedLabels().Apply(g, new TestContext());
            Assert.Equal(new[] { "1", "2", "3", "4" }, new[] { g[0].Label, g[1].Label, g[2].Label, g[3].Label });

            new Rearrange().Apply(g, new TestContext());
            // For four vertices the expected radius is 100, the centre is (110, 110), and vertex 0
            // is expected at x = 210, on the right of the circle.
            float rad = 80 + 5 * 4;
            for (int i = 0; i < 4; i++)
            {
                float dx = g[i].X - (10 + rad), dy = g[i].Y - (10 + rad);
                Assert.Equal(rad, (float)System.Math.Sqrt(dx * dx + dy * dy), 2);
            }
            Assert.Equal(10 + 2 * rad, g[0].X, 2);
        }

        [Fact]
        public void VertexColoringOfAnOddCycleUsesThreeColours()
        {
            Graph g = Make(false, 5, 0, 1, 1, 2, 2, 3, 3, 4, 4, 0);
            TestContext context = new TestContext();
            IGraphReport report = new VertexColoring().Apply(g, context);

            // Read by property name through reflection, because IGraphReport does not expose it
            // here; a 5-cycle is odd, so two colours cannot suffice.
            Assert.Equal(3, report.GetType().GetProperty("ChromaticNumber").GetValue(report, null));
            Assert.Same(g, report.Graph);
            // Five redraws are expected for this five-vertex graph.
            Assert.Equal(5, context.Redraws);
            HashSet<Color> used = new HashSet<Color>();
            foreach (Edge e in g.GetAllEdges())
            {
                Assert.NotEqual(e.first.Color, e.second.Color);
                // Edges 0–1 to 4–0 have first ends 0, 1, 2, 3 and 4, so this set collects every
                // vertex's colour.
                used.Add(e.first.Color);
            }
            Assert.Equal(3, used.Count);
        }

        [Fact]
        public void KruskalMarksTheLightestTree()
        {
            // A square with a diagonal: weights 1, 2, 3, 4 around and 2.5 across.
            Graph g = Make(false, 4, 0, 1, 1, 2, 2, 3, 3, 0, 0, 2);
            string[] weights = { "1", "2", "3", "4", "2.5" };
            List<Edge> edges = new List<Edge> { g[g[0], g[1]], g[g[1], g[2]], g[g[2], g[3]], g[g[3], g[0]], g[g[0], g[2]] };
            for (int i = 0; i < 5; i++)
                edges[i].Label = weights[i];
            ((UIVertex)g[0]).Marked = true;
            // Sorted by weight, the edges are 0–1 (1), 1–2 (2), 0–2 (2.5), 2–3 (3) and 3–0 (4).
            // Edge 0–2 and edge 3–0 each close a cycle and are skipped, which leaves a tree of
            // weight 6.
            new Kruskal().Apply(g, new TestContext());

            Assert.True(Marked(g, 0, 1));
            Assert.True(Marked(g, 1, 2));
            Assert.True(Marked(g, 2, 3));
            Assert.False(Marked(g, 3, 0));
            Assert.False(Marked(g, 0, 2));
            // Vertex 0 was marked before the run and is expected to be cleared by it.
            Assert.False(((UIVertex)g[0]).Marked);
        }

        [Fact]
        public void KruskalSpansEachPieceOfADisconnectedGraph()
        {
            // A triangle with unlabelled edges (weight 1 each), and a separate edge labelled "x".
            Graph g = Make(false, 5, 0, 1, 1, 2, 2, 0, 3, 4);
            g[g[3], g[4]].Label = "x";
            new Kruskal().Apply(g, new TestContext());

            int marked = 0;
            foreach (Edge e in g.GetAllEdges())
                if (((UIEdge)e).Marked)
                    marked++;
            // Two of the triangle's three edges make its spanning tree, and the separate edge adds
            // one more.
            Assert.Equal(3, marked);
            Assert.True(Marked(g, 3, 4));
        }

        [Fact]
        public void CoreNumbersOfATriangleWithAPendantVertex()
        {
            Graph g = Make(false, 4, 0, 1, 1, 2, 2, 0, 2, 3);
            // Vertices 0–2 form a triangle and vertex 3 hangs off vertex 2.
            IGraphReport report = new CoreAlgorithm().Apply(g, new TestContext());

            Graph ng = report.Graph;
            // The report carries a new graph of CoreVertex objects, with the same four vertices
            // and four edges, and leaves the input graph as it was.
            Assert.NotSame(g, ng);
            Assert.Equal(4, ng.VertexCount);
            Assert.Equal(4, ng.GetAllEdges().Count);
            int[] cores = new int[4];
            for (int i = 0; i < 4; i++)
                cores[i] = ((CoreVertex)ng[i]).CoreNumber;
            // The triangle's vertices each keep two neighbours inside it, which gives core 2; the
            // pendant vertex has degree 1.
            Assert.Equal(new[] { 2, 2, 2, 1 }, cores);
        }

        [Fact]
        public void CompleteGraphOfFiveInBothGraphTypes()
        {
            Graph u = Make(false, 0), d = Make(true, 0);
            CompleteGraph gen = new CompleteGraph { Vertices = 5 };
            Assert.True(gen.InsertInto(u, new RectangleF(0, 0, 220, 220)));
            Assert.True(gen.InsertInto(d, new RectangleF(0, 0, 220, 220)));

            Assert.Equal(5, u.VertexCount);
            // Five vertices give 5·4/2 = 10 undirected edges and 5·4 = 20 directed edges.
            Assert.Equal(10, u.GetAllEdges().Count);
            Assert.Equal(20, d.GetAllEdges().Count);
            for (int i = 0; i < 5; i++)
            {
                // The undirected graph's degree is read through InDegree.
                Assert.Equal(4, u[i].InDegree);
                Assert.Equal(4, d[i].OutDegree);
            }
        }

        [Fact]
        public void RegularGraphOfOrderTwoGoesBesideTheVerticesAlreadyThere()
        {
            Graph g = Make(false, 2, 0, 1);
            Assert.True(new RegularGraph { VertexCount = 6, Order = 2 }.InsertInto(g, new RectangleF(0, 0, 200, 200)));
            // Two existing vertices plus six new ones make 8, and six vertices of degree 2 add
            // 6·2/2 = 6 edges to the existing one, which makes 7.
            Assert.Equal(8, g.VertexCount);
            Assert.Equal(7, g.GetAllEdges().Count);
            Assert.NotNull(g[g[0], g[1]]);
            // The original pair keeps degree 1, so no new edge touches it.
            Assert.Equal(1, g[0].InDegree);
            Assert.Equal(1, g[1].InDegree);
            for (int i = 2; i < 8; i++)
                Assert.Equal(2, g[i].InDegree);
        }

        [Fact]
        public void ToolbarActionsReadTheirPictures()
        {
            Assert.NotNull(new ComplementAction().DisplayImage);
            Assert.NotNull(new RearrangeAction().DisplayImage);
            Assert.NotNull(new VertexColoringAction().DisplayImage);
            // Kruskal is itself the toolbar action, and its category puts it among the algorithms.
            Assert.NotNull(new Kruskal().DisplayImage);
            Assert.Equal(ActionCategories.Algorithms, new Kruskal().Category);
        }
    }
}
