using Flexivert.Plugins;
using Flexivert;
using Flexivert.UI;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Drawing;
using System.Collections.Generic;
using System.Globalization;

namespace MSTAlgorithms
{
    public class Kruskal : IGraphAlgorithm, IToolbarAction
    {
        #region IGraphAlgorithm Members

        public virtual string DisplayName
        {
            // The backslash splits the name into a group and an entry.
            get { return @"Minimum Spanning Tree\Kruskal"; }
        }

        public virtual GraphTypes Target
        {
            get { return GraphTypes.Undirected; }
        }

        public virtual ActionCategories Category
        {
            get { return ActionCategories.Algorithms; }
        }

        public virtual void Perform(IFlexivertApplication app)
        {
            // Hands this instance to the host, which runs it.
            app.ApplyAlgorithm(this);
        }

        /// <summary>
        /// Marks the edges of a minimum spanning tree, or of a spanning forest when the graph is
        /// in several pieces. An edge weighs its label read as a number, or 1 when it is not one.
        /// </summary>
        public virtual IGraphReport Apply(Graph graph, IGraphContext context)
        {
            // Clears old marks first so only the tree from this run stays highlighted.
            Dictionary<Vertex, Vertex> parent = new Dictionary<Vertex, Vertex>();
            for (int i = 0; i < graph.VertexCount; i++)
            {
                parent[graph[i]] = graph[i];
                if (graph[i] is UIVertex)
                    ((UIVertex)graph[i]).Marked = false;
            }
            List<Edge> edges = graph.GetAllEdges();
            foreach (Edge e in edges)
            {
                if (e is UIEdge)
                    ((UIEdge)e).Marked = false;
            }
            edges.Sort((a, b) => Weight(a).CompareTo(Weight(b)));
            foreach (Edge e in edges)
            {
                Vertex r1 = Root(parent, e.first), r2 = Root(parent, e.second);
                // An edge whose ends are already joined would close a cycle.
                if (r1 != r2)
                {
                    parent[r1] = r2;
                    if (e is UIEdge)
                        ((UIEdge)e).Marked = true;
                }
            }
            return new BasicGraphReport(graph);
        }

        static double Weight(Edge e)
        {
            double w;
            return double.TryParse(e.Label, NumberStyles.Float, CultureInfo.InvariantCulture, out w) ? w : 1;
        }

        static Vertex Root(Dictionary<Vertex, Vertex> parent, Vertex v)
        {
            while (parent[v] != v)
                v = parent[v];
            return v;
        }

        #endregion
        #region IToolbarAction Members

        /// <summary>
        /// Builds a new ResourceManager and looks up "AlgIcon" in the "MST.Res" resources of this
        /// assembly on every read, so the cast yields null if that resource is absent.
        /// </summary>
        public virtual Image DisplayImage { get { return (Image)new ResourceManager("MST.Res", Assembly.GetExecutingAssembly()).GetObject("AlgIcon"); } }
        #endregion
    }
}
