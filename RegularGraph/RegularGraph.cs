using System;
using System.Drawing;
using Flexivert;
using Flexivert.UI;

namespace Flexivert.Plugins.RegularGraph
{
    public class RegularGraph:IGraphGenerator, IFlexivertPlugin
    {
       private int _order = 0;

        /// <summary>
        /// The outdegree of the vertexes
        /// </summary>
        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }


        private int _vertexCount = 0;

        /// <summary>
        /// The number of the vertexes to be create.
        /// </summary>
        public int VertexCount
        {
            get { return _vertexCount; }
            set { _vertexCount = value; }
        }


        #region IGraphGenerator Members

        /// <summary>
        /// Vertices sit on a circle of radius rect.Width / 2 centred at (X + r, Y + r); the height
        /// is not used.
        /// </summary>
        public bool InsertInto(Graph graph, RectangleF rect)
        {
            
            // Both checks run before anything is added, so a rejected input leaves the graph
            // unchanged.
            if (Order < VertexCount)
                if ((Order * VertexCount) % 2 == 0)
                {
                    // The new vertices come after those the graph already holds.
                    int first = graph.VertexCount;

                    //calculate the radius

                    double r = rect.Width / 2f;

                    //calaulate the average radian.
                    double rad = 2 * Math.PI / VertexCount;
                    
                    //create vertexes
                    for (double i = 0; i < VertexCount; i++)
                        graph.AddVertex(new UIVertex(rect.X + (float)(r + r * Math.Cos(i * rad)), rect.Y + (float)(r + r * Math.Sin(i * rad))));

                    // Connects every ordered pair, so each pair is passed to AddEdge in both
                    // directions.
                    for (int i = 0; i < VertexCount; i++)
                        for (int j = 0; j < VertexCount; j++)
                            if (i != j)
                                graph.AddEdge(new UIEdge(graph[first + i],graph[first + j]));

                    // Each k removes the edges from every vertex to the vertex k steps ahead,
                    // wrapping past the end, so each vertex loses two edges per k. Example:
                    // VertexCount 6, Order 3 gives k = 1 only, so degree goes from 5 to 3. When
                    // VertexCount - Order - 1 is odd, each vertex then loses the edge to the vertex
                    // opposite it: VertexCount 6, Order 2 goes from 5 to 3 to 2.
                    for (int k = 1; k <= (VertexCount - Order - 1) / 2; k++)
                        for (int i = 0; i < VertexCount; i++)
                            if (i + k < VertexCount)
                                graph.RemoveEdge(graph[first + i], graph[first + i + k]);
                            else
                                graph.RemoveEdge(graph[first + i], graph[first + (i + k) - VertexCount]);
                    if ((VertexCount - Order - 1) % 2 == 1)
                        for (int i = 0; i < VertexCount / 2; i++)
                            graph.RemoveEdge(graph[first + i], graph[first + i + VertexCount / 2]);

                    return true;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("The production of VertexCount and Order must be even.");
                    return false;
                }
            else
            {
                System.Windows.Forms.MessageBox.Show("The VertexCount Must be greater than Order.");
                return false;
            }
        }

        /// <summary>
        /// The generator only targets undirected graphs.
        /// </summary>
        public GraphTypes Target
        {
            get { return GraphTypes.Undirected; }
        }

        #endregion

        #region IFlexivertPlugin Members

        public string DisplayName
        {
            get { return "Regular Graph"; }
        }

        #endregion
    }
}
