/*
 * Overwrites every vertex label with its position in the graph's vertex order, counting from 1.
 * Vertex index 0 becomes "1" and the last vertex becomes the vertex count as text.
 */
using Flexivert.Plugins;
using Flexivert;
using Flexivert.UI;
using Flexivert.Utils;

namespace FVBasicAlg
{
    public class OrderedLabels : IGraphAlgorithm
    {
        #region IGraphAlgorithm Members

        public string DisplayName
        {
            get { return "Graph Setup\\Auto-number Vertices"; }
        }

        public GraphTypes Target
        {
            get { return Flexivert.GraphTypes.All; }
        }

        public IGraphReport Apply(Flexivert.Graph graph, IGraphContext context)
        {
            int order = 1;
            for (int i = 0; i < graph.VertexCount; i++)
            {
                graph[i].Label = order.ToString();
                order++;
            }

            return new BasicGraphReport(graph);
        }

        #endregion
    }
}
