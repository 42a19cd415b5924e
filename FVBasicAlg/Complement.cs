/*
 * Replaces the graph's edges with their complement in place, toggling each vertex pair between
 * having an edge and having none. Undirected graphs visit each unordered pair once through j < i.
 * Any other type visits every ordered pair and gives each added edge a curve of π/12 radians.
 */
using System;
using Flexivert.Plugins;
using Flexivert;
using Flexivert.UI;

namespace FVBasicAlg
{
    public class Complement : IGraphAlgorithm
    {
        #region IGraphAlgorithm Members

        public string DisplayName
        {
            get { return "Graph Complement"; }
        }

        public GraphTypes Target
        {
            get { return Flexivert.GraphTypes.All; }
        }

        public Flexivert.Plugins.IGraphReport Apply(Flexivert.Graph graph, Flexivert.UI.IGraphContext context)
        {
            if (graph.Type == GraphTypes.Undirected)
            {
                for (int i = 0; i < graph.VertexCount; i++)
                {
                    // Only pairs below the diagonal are visited, so each undirected pair is
                    // toggled exactly once and no self-loop is created.
                    for (int j = 0; j < i; j++)
                    {
                        Edge e = graph[graph[i], graph[j]];
                        if (e == null)
                        {
                            Edge ne = new UIEdge(graph[i], graph[j]);
                            graph.AddEdge(ne);
                        }
                        else
                            graph.RemoveEdge(graph[i], graph[j]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < graph.VertexCount; i++)
                {
                    for (int j = 0; j < graph.VertexCount; j++)
                    {
                        Edge e = graph[graph[i], graph[j]];
                        // A self-pair fails this test and falls to the else branch, so when i
                        // equals j it is passed to RemoveEdge instead of gaining a loop.
                        if (e == null && i != j)
                        {
                            UIEdge ne = new UIEdge(graph[i], graph[j]);
                            ne.CurveAngle = (float)(Math.PI / 12);
                            graph.AddEdge(ne);
                        }
                        else
                            graph.RemoveEdge(graph[i], graph[j]);
                    }
                }
            }
            return new BasicGraphReport(graph);
        }

        #endregion
    }
}
