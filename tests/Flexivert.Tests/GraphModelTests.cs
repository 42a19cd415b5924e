/*
 * Checks the graph model and its geometry directly, without the running program: directed and
 * undirected Graph over BasicGraph2, FVMath's control point and mid point of an edge, and
 * DefaultGraphPlotter drawing into a bitmap. The model tests expect a second edge for the same
 * pair to replace the first one. They also expect degrees to follow every addition and removal,
 * and the removal of a vertex to take its edges and move later vertices down one index.
 */
using System.Drawing;
using BasicGraph;
using Flexivert;
using Flexivert.UI;
using Flexivert.Utils;
using Xunit;

namespace Flexivert.Tests
{
    public class GraphModelTests
    {
        [Fact]
        public void DirectedGraphKeepsOneEdgePerOrderedPair()
        {
            Graph g = new DirectedGraph(new BasicGraph2());
            UIVertex a = new UIVertex(0, 0), b = new UIVertex(10, 0), c = new UIVertex(20, 0);
            g.AddVertex(a);
            g.AddVertex(b);
            g.AddVertex(c);
            UIEdge ab = new UIEdge(a, b), ba = new UIEdge(b, a);
            g.AddEdge(ab);
            g.AddEdge(ba);
            g.AddEdge(new UIEdge(b, c));

            Assert.Equal(3, g.VertexCount);
            Assert.Same(b, g[1]);
            Assert.Same(ab, g[a, b]);
            // In a directed graph, a→b and b→a are separate edges, each found only in its own
            // order.
            Assert.Same(ba, g[b, a]);
            Assert.Null(g[a, c]);
            Assert.Equal(3, g.GetAllEdges().Count);
            Assert.Equal(2, b.OutDegree);
            Assert.Equal(1, b.InDegree);

            UIEdge ab2 = new UIEdge(a, b);
            // A second a→b edge replaces the first: the edge count stays 3 and a's out-degree
            // stays 1.
            g.AddEdge(ab2);
            Assert.Same(ab2, g[a, b]);
            Assert.Equal(3, g.GetAllEdges().Count);
            Assert.Equal(1, a.OutDegree);

            g.RemoveEdge(a, b);
            Assert.Null(g[a, b]);
            Assert.Equal(0, a.OutDegree);

            // Removing b removes the edges b→a and b→c with it, and c moves from index 2 to 1.
            g.RemoveVertex(b);
            Assert.Equal(2, g.VertexCount);
            Assert.Same(c, g[1]);
            Assert.Empty(g.GetAllEdges());
            Assert.Equal(0, c.InDegree);
            Assert.Equal(0, a.InDegree);
        }

        [Fact]
        public void UndirectedGraphJoinsAPairBothWays()
        {
            Graph g = new UndirectedGraph(new BasicGraph2());
            UIVertex a = new UIVertex(0, 0), b = new UIVertex(10, 0), c = new UIVertex(20, 0);
            g.AddVertex(a);
            g.AddVertex(b);
            g.AddVertex(c);
            g.AddEdge(new UIEdge(a, b));
            UIEdge ba = new UIEdge(b, a);
            // b–a after a–b replaces it: one edge per unordered pair, found in either order.
            g.AddEdge(ba);
            g.AddEdge(new UIEdge(c, b));

            Assert.Equal(2, g.GetAllEdges().Count);
            Assert.Same(ba, g[a, b]);
            Assert.Same(ba, g[b, a]);
            Assert.NotNull(g[b, c]);
            // Each undirected edge counts toward both the in-degree and the out-degree of its
            // ends, so b, with two edges, has 2 of each.
            Assert.Equal(2, b.InDegree);
            Assert.Equal(2, b.OutDegree);
            Assert.Equal(1, a.InDegree);

            g.RemoveEdge(a, b);
            Assert.Null(g[b, a]);
            Assert.Equal(0, a.OutDegree);

            g.RemoveVertex(c);
            Assert.Empty(g.GetAllEdges());
            Assert.Equal(0, b.InDegree);
            Assert.Equal(2, g.VertexCount);
        }

        [Fact]
        public void ControlPointAndMidPointOfStraightAndCurvedEdges()
        {
            UIEdge e = new UIEdge(new UIVertex(0, 0), new UIVertex(100, 0));
            // On a straight edge, angle 0 with factor 0.5 puts the control point at the edge's
            // middle, 50,0.
            PointF cp = FVMath.CalcControlPoint(e, 0, 0.5f);
            Assert.Equal(50, cp.X, 3);
            Assert.Equal(0, cp.Y, 3);
            PointF mid = FVMath.CalcMidPoint(e, 0, 0.5f);
            // The expected mid point is a weighted sum of the second vertex and the control point:
            // 0.287496·100 + 0.444312·50 ≈ 50.965.
            Assert.Equal(0.287496f * 100 + 0.444312f * 50, mid.X, 3);
            Assert.Equal(0, mid.Y, 3);

            // A quarter turn from the direction back to the first vertex, half the length away.
            cp = FVMath.CalcControlPoint(e, FVMath.PI / 2, 0.5f);
            // With a curve angle of π/2, the control point moves to 100,-50. The mid point
            // follows, at x ≈ 73.181 and y ≈ -22.216.
            Assert.Equal(100, cp.X, 3);
            Assert.Equal(-50, cp.Y, 3);
            mid = FVMath.CalcMidPoint(e, FVMath.PI / 2, 0.5f);
            Assert.Equal(0.287496f * 100 + 0.444312f * 100, mid.X, 3);
            Assert.Equal(0.444312f * -50, mid.Y, 3);
            // A direction along +y, from 0,0 to 0,10, has angle π/2.
            Assert.Equal(FVMath.PI / 2, FVMath.Angle(0, 0, 0, 10), 5);
        }

        [Fact]
        public void PlotterDrawsVerticesAndLeavesTheRestWhite()
        {
            Graph g = new DirectedGraph(new BasicGraph2());
            UIVertex a = new UIVertex(20, 20), b = new UIVertex(80, 20);
            g.AddVertex(a);
            g.AddVertex(b);
            g.AddEdge(new UIEdge(a, b));
            using (Bitmap bmp = new Bitmap(120, 120))
            {
                using (Graphics gr = Graphics.FromImage(bmp))
                {
                    // The plot goes into a 120 by 120 bitmap for pixel checks.
                    new DefaultGraphPlotter().Plot(g, gr, new PlottingOptions());
                }
                // The pixel at vertex b and the one at 50,20, on the edge between the vertices,
                // must not be white. The pixel at 100,100, away from everything, must be white.
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(80, 20).ToArgb());
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(50, 20).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(100, 100).ToArgb());
            }
        }
    }
}
