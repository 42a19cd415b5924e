/*
 * Keeps a graph's vertices and edges in memory. Each added vertex gets the next number from a
 * counter, and each edge is filed under an id built from its two ends' numbers, so both ends must
 * be added before the edge. A list keeps the vertices in the order they were added, for lookup by
 * position.
 */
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
        readonly Dictionary<Vertex, ulong> vertices = new Dictionary<Vertex, ulong>();
        readonly Dictionary<ulong, Edge> edges = new Dictionary<ulong, Edge>();
        /// <summary>
        /// The vertices in the order they were added.
        /// </summary>
        readonly List<Vertex> order = new List<Vertex>();
        /// <summary>
        /// Only increases, so a removed vertex's number is never handed out again.
        /// </summary>
        ulong nextKey;
        unsafe GraphDataHolder* gdh;

        public virtual string DisplayName
        {
            get
            {
                return "Basic Graph";
            }
        }

        public virtual int GetVertextCount()
        {
            return vertices.Count;
        }

        public virtual int GetEdgeCount()
        {
            return edges.Count;
        }

        public virtual List<Edge> GetAllEdges()
        {
            List<Edge> result = new List<Edge>();
            foreach (Edge edge in edges.Values)
            {
                result.Add(edge);
            }

            return result;
        }
    
        /// <summary>
        /// A vertex already present is ignored and keeps its number and its position.
        /// </summary>
        public virtual void AddVertex(Vertex v)
        {
            if (!vertices.ContainsKey(v))
            {
                vertices[v] = nextKey++;
                order.Add(v);
            }
        }

        public virtual void RemoveVertex(Vertex v)
        {
            if (vertices.Remove(v))
            {
                // Later vertices move down one position, so indices used with GetVertex change.
                order.Remove(v);
            }
        }

        public virtual Vertex GetVertex(int index)
        {
            return order[index];
        }

        /// <summary>
        /// Both ends must be in the store. An edge with the same ends replaces the one stored.
        /// </summary>
        public virtual void AddEdge(Edge e)
        {
            // The dictionary indexer throws KeyNotFoundException if either end was never added.
            // With keys 1 and 2, the id is (1 << 32) | 2 = 4294967298.
            edges[vertices[e.first] << 32 | vertices[e.second]] = e;
        }

        public virtual void RemoveEdge(Edge e)
        {
            // Removes the edge only when the edge stored for these ends compares equal with ==. If
            // either end is unknown, GetEdge returns null and nothing is removed.
            if (GetEdge(e.first, e.second) == e)
            {
                edges.Remove(vertices[e.first] << 32 | vertices[e.second]);
            }
        }

        public virtual Edge GetEdge(Vertex first, Vertex second)
        {
            ulong id;
            Edge e;
            if (TryGetEdgeId(first, second, out id) && edges.TryGetValue(id, out e))
            {
                return e;
            }
            return null;
        }

        /// <summary>
        /// The id of an edge is its first vertex's key above its second's.
        /// </summary>
        bool TryGetEdgeId(Vertex first, Vertex second, out ulong id)
        {
            ulong a, b;
            id = 0;
            // Null or unknown ends return false with id 0, so GetEdge returns null instead of
            // throwing.
            if (first == null || second == null || !vertices.TryGetValue(first, out a) || !vertices.TryGetValue(second, out b))
            {
                return false;
            }
            id = a << 32 | b;
            return true;
        }
    }
}
