using System.Collections.Generic;
using System.Drawing;
using Flexivert.UI;

namespace Flexivert.Plugins
{
    /// <summary>
    /// Every plug-in interface derives from this; ApplicationCore.AttachPlugins looks only at the
    /// public types that implement it.
    /// </summary>
    public interface IFlexivertPlugin
    {
        string DisplayName { get; }
    }

    public interface IGraphAlgorithm : IFlexivertPlugin
    {
        GraphTypes Target { get; }
        IGraphReport Apply(Graph graph, IGraphContext context);
    }

    public interface IGraphGenerator : IFlexivertPlugin
    {
        GraphTypes Target { get; }
        /// <summary>
        /// Adds the generated vertices and edges inside rect, in model coordinates.
        /// </summary>
        bool InsertInto(Graph graph, RectangleF rect);
    }

    /// <summary>
    /// The store of one graph: the program makes a new one for every graph.
    /// </summary>
    public interface IGraphFactory : IFlexivertPlugin
    {
        int GetVertextCount();
        int GetEdgeCount();
        List<Edge> GetAllEdges();
        void AddVertex(Vertex v);
        void RemoveVertex(Vertex v);
        Vertex GetVertex(int index);
        void AddEdge(Edge e);
        void RemoveEdge(Edge e);
        /// <summary>
        /// The edge from first to second, or null.
        /// </summary>
        Edge GetEdge(Vertex first, Vertex second);
    }

    public interface IGraphPlotter : IFlexivertPlugin
    {
        void Plot(Graph graph, Graphics g, PlottingOptions opts);
    }

    /// <summary>
    /// Reads and writes graphs in files with its Extension; Code is the graph's macro code.
    /// </summary>
    public interface IGraphStorageManager : IFlexivertPlugin
    {
        IFVPluginManager PluginManager { set; }
        string Extension { get; }
        bool Importer { get; }
        bool Exporter { get; }
        string Code { get; set; }
        bool Save(Graph graph, string fileName);
        Graph Load(string fileName);
    }

    public interface IFVPluginManager
    {
        /// <summary>
        /// A new store of the default graph factory's type.
        /// </summary>
        IGraphFactory CreateGraphFactory();
    }

    /// <summary>
    /// What an algorithm reports, shown in a property window; it carries the graph it describes.
    /// </summary>
    public interface IGraphReport
    {
        Graph Graph { get; }
    }

    public class BasicGraphReport : IGraphReport
    {
        Graph graph;

        public BasicGraphReport(Graph graph)
        {
            this.graph = graph;
        }

        public Graph Graph
        {
            get { return graph; }
        }
    }
}
