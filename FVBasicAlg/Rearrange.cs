/*
 * Moves every positioned vertex onto a circle whose radius grows by 5 per vertex, spacing them
 * evenly by index. Vertices that do not implement IPositioned keep their coordinates.
 */
using Flexivert.Plugins;
using Flexivert;
using Flexivert.UI;
using Flexivert.Utils;

namespace FVBasicAlg
{
    public class Rearrange : IGraphAlgorithm
    {
        #region IGraphAlgorithm Members

        public string DisplayName
        {
            get { return "Graph Setup\\Rearrange Vertices"; }
        }

        public GraphTypes Target
        {
            get { return Flexivert.GraphTypes.All; }
        }

        public IGraphReport Apply(Flexivert.Graph graph, IGraphContext context)
        {
            // Radius
            float rad = 80 + (5 * graph.VertexCount);

            // Angle
            float angle = FVMath.PI * 2.0f / graph.VertexCount;
            // With four vertices the radius is 100 and the angle step is π/2, so vertex 0 goes to
            // (210, 110) and vertex 1 to about (110, 210).
            for (int i = 0; i < graph.VertexCount; i++)
            {
                if (graph[i] is IPositioned)
                {
                    IPositioned p = (IPositioned)graph[i];
                    p.X = 10 + (rad + rad * FVMath.Cos(i*angle));
                    p.Y = 10 + (rad + rad * FVMath.Sin(i*angle));
                }
            }

            return new BasicGraphReport(graph);
        }

        #endregion
    }
}
