using System;
using System.Collections.Generic;

using Flexivert;
using Flexivert.Plugins;
using Flexivert.UI;


namespace Core
{
    public class CoreAlgorithm : IGraphAlgorithm
    {
        public string DisplayName
        {
            get { return "Core Algorithm"; }
        }

        public GraphTypes Target
        {
            get { return GraphTypes.Undirected; }
        }

        public IGraphReport Apply(Graph g, IGraphContext context)
        {
            // Copies are keyed by UniqueId so edges can be rebuilt between the copies rather than
            // the originals; a duplicate id makes Add throw.
            Dictionary<uint, CoreVertex> vertices = new Dictionary<uint, CoreVertex>();
            List<uint[]> edges = new List<uint[]>();
            
            // Copy the Vertices
            for (int i = 0; i < g.VertexCount; i++)
            {
                // Every vertex must be a UIVertex, or the cast throws.
                vertices.Add(g[i].UniqueId, new CoreVertex((UIVertex)g[i]));
            }

            // Copy Edge information
            foreach (Edge e in g.GetAllEdges())
            {
                uint[] edge = new uint[2];
                edge[0] = e.first.UniqueId;
                edge[1] = e.second.UniqueId;
                
                edges.Add(edge);
            }

            // Build New Graph and Return it
            Graph ng = new UndirectedGraph(context.GenerateGraphFactory());

            foreach (CoreVertex v in vertices.Values)
                ng.AddVertex(v);

            // Vertices are added first so that each new edge joins copies already in the new
            // graph.
            foreach (uint[] i in edges)
                ng.AddEdge(new UIEdge(vertices[i[0]], vertices[i[1]]));

            // A vertex's core number is the largest k such that it is in the k-core: peel off a
            // vertex of least remaining degree at a time; its core number is the largest such
            // degree seen up to its removal.
            List<CoreVertex> rest = new List<CoreVertex>(vertices.Values);
            Dictionary<CoreVertex, int> degree = new Dictionary<CoreVertex, int>();
            foreach (CoreVertex v in rest)
                degree[v] = v.InDegree;
            int k = 0;
            while (rest.Count > 0)
            {
                CoreVertex min = rest[0];
                foreach (CoreVertex v in rest)
                    if (degree[v] < degree[min])
                        min = v;
                k = Math.Max(k, degree[min]);
                min.CoreNumber = k;
                rest.Remove(min);
                foreach (CoreVertex v in rest)
                    if (ng[min, v] != null)
                        degree[v]--;
            }

            return new BasicGraphReport(ng);
        }
    }
}
