using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.CompilerServices;
using Flexivert;
using Flexivert.Plugins;

namespace BasicGraph
{
    public class BasicGraph2 : IGraphFactory
    {
        /// <summary>
        /// Maps each vertex to its ulong key; Count gives the vertex total.
        /// </summary>
        readonly Dictionary<Vertex, ulong> vertices;
        /// <summary>
        /// Edges keyed by ulong id; duplicate ids cannot coexist.
        /// </summary>
        readonly Dictionary<ulong, Edge> edges;
        unsafe GraphDataHolder* gdh;

        public virtual string DisplayName
        {
            get
            {
                string result = "Basic Graph";
                return result;
            }
        }

        public virtual int GetVertextCount()
        {
            int result = vertices.Count;
            return result;
        }

        public virtual int GetEdgeCount()
        {
            int result = edges.Count;
            return result;
        }

        /// <summary>
        /// Builds a new list on each call, so callers may change it without touching the store;
        /// entries follow the dictionary's enumeration order, which is not guaranteed. Empty store
        /// gives an empty list.
        /// </summary>
        public virtual List<Edge> GetAllEdges()
        {
            List<Edge> result = new List<Edge>();
            foreach (Edge edge in edges.Values)
            {
                result.Add(edge);
            }

            return result;
        }
    }
}
