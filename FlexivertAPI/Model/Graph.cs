using System;
using System.Collections.Generic;
using Flexivert.Plugins;

namespace Flexivert
{
    /// <summary>
    /// The kinds of graph a plug-in can target; a target is tested with a bitwise and.
    /// </summary>
    [Flags]
    public enum GraphTypes
    {
        None = 0,
        Directed = 1,
        Undirected = 2,
        All = 3
    }

    /// <summary>
    /// Keeps nothing itself: the vertices and edges live in the IGraphFactory store it is given.
    /// The graph keeps one edge per pair and the vertices' degrees.
    /// </summary>
    public abstract class Graph
    {
        IGraphFactory store;
        string description;
        bool vertexLabels = true;
        bool edgeLabels = true;

        protected Graph(IGraphFactory factory)
        {
            store = factory;
        }

        public abstract GraphTypes Type { get; }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public bool VertexLabels
        {
            get { return vertexLabels; }
            set { vertexLabels = value; }
        }

        public bool EdgeLabels
        {
            get { return edgeLabels; }
            set { edgeLabels = value; }
        }

        public int VertexCount
        {
            get { return store.GetVertextCount(); }
        }

        /// <summary>
        /// Vertices in the order they were added; the indexes close up after a removal.
        /// </summary>
        public Vertex this[int index]
        {
            get { return store.GetVertex(index); }
        }

        /// <summary>
        /// The edge joining a and b, or null.
        /// </summary>
        public abstract Edge this[Vertex a, Vertex b] { get; }

        public List<Edge> GetAllEdges()
        {
            return store.GetAllEdges();
        }

        public void AddVertex(Vertex v)
        {
            store.AddVertex(v);
        }

        /// <summary>
        /// Both ends must already be in the graph. An edge already joining the pair is replaced.
        /// </summary>
        public void AddEdge(Edge e)
        {
            RemoveEdge(e.first, e.second);
            store.AddEdge(e);
            CountDegrees(e, 1);
        }

        public void RemoveEdge(Vertex a, Vertex b)
        {
            Edge e = this[a, b];
            if (e != null)
            {
                store.RemoveEdge(e);
                CountDegrees(e, -1);
            }
        }

        /// <summary>
        /// The vertex's edges go with it.
        /// </summary>
        public void RemoveVertex(Vertex v)
        {
            foreach (Edge e in GetAllEdges())
            {
                if (e.first == v || e.second == v)
                {
                    RemoveEdge(e.first, e.second);
                }
            }
            store.RemoveVertex(v);
        }

        protected IGraphFactory Store
        {
            get { return store; }
        }

        protected abstract void CountDegrees(Edge e, int change);
    }

    public class DirectedGraph : Graph
    {
        public DirectedGraph(IGraphFactory factory) : base(factory)
        {
        }

        public override GraphTypes Type
        {
            get { return GraphTypes.Directed; }
        }

        public override Edge this[Vertex a, Vertex b]
        {
            get { return Store.GetEdge(a, b); }
        }

        protected override void CountDegrees(Edge e, int change)
        {
            e.first.OutDegree += change;
            e.second.InDegree += change;
        }
    }

    /// <summary>
    /// An edge joins its pair both ways, so adding the other direction replaces it.
    /// </summary>
    public class UndirectedGraph : Graph
    {
        public UndirectedGraph(IGraphFactory factory) : base(factory)
        {
        }

        public override GraphTypes Type
        {
            get { return GraphTypes.Undirected; }
        }

        public override Edge this[Vertex a, Vertex b]
        {
            get { return Store.GetEdge(a, b) ?? Store.GetEdge(b, a); }
        }

        protected override void CountDegrees(Edge e, int change)
        {
            e.first.InDegree += change;
            e.first.OutDegree += change;
            e.second.InDegree += change;
            e.second.OutDegree += change;
        }
    }

    /// <summary>
    /// BasicGraph2 declares a pointer to this; it holds no data.
    /// </summary>
    public struct GraphDataHolder
    {
    }
}
