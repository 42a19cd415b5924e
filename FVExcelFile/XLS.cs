/*
 * Saves a graph to a two-sheet Excel workbook and loads one back, using GemBox.ExcelLite. Save
 * writes a "Vertices" sheet with a header row, then one row per vertex. It also writes an "Edges"
 * sheet: the graph's direction goes in its first cell, headers in its third row, and edges from
 * the fourth row on. Each edge names its endpoints by their 1-based vertex row number. Load reads
 * the same layout back, so PluginManager must be set before Load, because Load builds the graph
 * from the manager's factory.
 */
using System;
using System.Collections.Generic;
using Flexivert;
using Flexivert.Plugins;
using Flexivert.UI;
using Flexivert.Utils;
using GemBox.ExcelLite;

namespace FVExcelFile
{
    public class XLS : IGraphStorageManager, IFlexivertPlugin
    {
        /// <summary>
        /// Set only through PluginManager; Load dereferences it without a null check, and the
        /// resulting exception is swallowed, so Load returns null.
        /// </summary>
        private IFVPluginManager pluginManager;

        public IFVPluginManager PluginManager
        {

            set { pluginManager = value; }

        }

        public bool Save(Graph graph, String fileName)
        {
            GemBox.ExcelLite.ExcelFile workbook = new ExcelFile();
            ExcelWorksheet vertices = workbook.Worksheets.Add("Vertices");
            ExcelWorksheet edges = workbook.Worksheets.Add("Edges");

            vertices.Cells[0, 0].Value = "Column";
            vertices.Cells[0, 1].Value = "X";
            vertices.Cells[0, 2].Value = "Y";
            vertices.Cells[0, 3].Value = "Label/W";
            vertices.Cells[0, 4].Value = "Color";
            vertices.Cells[0, 5].Value = "InDegree";
            vertices.Cells[0, 6].Value = "OutDegree";


            Dictionary<long, int> vertexIndex = new Dictionary<long, int>();

            for (int i = 0; i < graph.VertexCount; i++)
            {
                vertices.Cells[i + 1, 0].Value = i+1;
                vertices.Cells[i + 1, 1].Value = graph[i].X;
                vertices.Cells[i + 1, 2].Value = graph[i].Y;
                vertices.Cells[i + 1, 3].Value = graph[i].Label;
                // Color is stored as a packed ARGB integer; Load reads back only the position and
                // label columns of a vertex row.
                vertices.Cells[i + 1, 4].Value = graph[i].Color.ToArgb();
                vertices.Cells[i + 1, 5].Value = graph[i].InDegree;
                vertices.Cells[i + 1, 6].Value = graph[i].OutDegree;
                vertexIndex[graph[i].UniqueId] = i + 1;
            }


            if (graph.Type == GraphTypes.Undirected)
            {
                edges.Cells[0, 0].Value = "Undirected";
            }
            else
            {
                edges.Cells[0, 0].Value = "Directed";
            }


            // Row index 1 stays blank between the direction marker and these headers, which is why
            // Load starts edges at row index 3.
            edges.Cells[2, 0].Value = "Column";
            edges.Cells[2, 1].Value = "First";
            edges.Cells[2, 2].Value = "Second";
            edges.Cells[2, 3].Value = "Label/W";
            edges.Cells[2, 4].Value = "CurveDist";
            edges.Cells[2, 5].Value = "CurveAngle";

            List<Edge> edgeList = graph.GetAllEdges();

            for (int i = 0; i < edgeList.Count; i++)
            {
                edges.Cells[i + 3, 0].Value = i+1;
                edges.Cells[i + 3, 1].Value = vertexIndex[edgeList[i].first.UniqueId];
                edges.Cells[i + 3, 2].Value = vertexIndex[edgeList[i].second.UniqueId];
                edges.Cells[i + 3, 3].Value = edgeList[i].Label;
                // Curve columns are filled only for UIEdge; for other edges those cells stay
                // empty, and Load then keeps the UIEdge defaults.
                if (edgeList[i] is UIEdge)
                {
                    edges.Cells[i + 3, 4].Value = ((UIEdge)edgeList[i]).CurveControlPoint;
                    edges.Cells[i + 3, 5].Value = ((UIEdge)edgeList[i]).CurveAngle;
                }
            }
            workbook.SaveXls(fileName);
            return true;
        }

        public Graph Load(String fileName)
        {
            ExcelFile workbook = new ExcelFile();
            workbook.LoadXls(fileName);
            // Any workbook without exactly two sheets gives null.
            if (workbook.Worksheets.Count == 2)
            {
                try
                {
                    Graph graph;
                    ExcelWorksheet vertices = workbook.Worksheets[0];
                    ExcelWorksheet edges = workbook.Worksheets[1];
                    // The match is case-insensitive, and any other text, including "Directed",
                    // produces a directed graph; an empty cell throws and Load returns null.
                    if (edges.Cells[0, 0].Value.ToString().ToLower() == "undirected")
                    {
                        graph = new UndirectedGraph(pluginManager.CreateGraphFactory());
                    }
                    else
                    {
                        graph = new DirectedGraph(pluginManager.CreateGraphFactory());
                    }
                    int i = 1;

                    // The first empty cell in column 0 ends the vertex list, so a blank row cuts
                    // off all rows after it.
                    while (vertices.Cells[i, 0].Value != null)
                    {
                        Vertex v = new UIVertex(float.Parse(vertices.Cells[i, 1].Value.ToString()),
                                                float.Parse(vertices.Cells[i, 2].Value.ToString()));
                        // Concatenating with "" turns an empty cell into an empty label instead of
                        // null.
                        v.Label = "" + vertices.Cells[i, 3].Value;
                        graph.AddVertex(v);
                        i++;
                    }
                    i = 3; //Edges, Rows first
                    while (edges.Cells[i, 0].Value != null)
                    {
                        // Converts the stored 1-based row back to an index: a "First" value of 3
                        // becomes graph[2], expected to be the third vertex added above.
                        int first = int.Parse(edges.Cells[i, 1].Value.ToString()) - 1;
                        int second = int.Parse(edges.Cells[i, 2].Value.ToString()) - 1;
                        UIEdge e = new UIEdge(graph[first], graph[second]);
                        e.Label = "" + edges.Cells[i, 3].Value;
                        if (edges.Cells[i, 4].Value != null)
                            e.CurveControlPoint = float.Parse("" + edges.Cells[i, 4].Value);
                        if (edges.Cells[i, 5].Value != null)
                            e.CurveAngle = float.Parse("" + edges.Cells[i, 5].Value);
                        graph.AddEdge(e);
                        i++;
                    }
                    return graph;
                }
                catch (Exception)
                {
                    // Silence...
                }
            }
            // Reached for a wrong sheet count or when any parse or lookup above throws.
            return null;
        }

        public String Code
        {
            // Fixed notice text; the setter discards whatever is assigned.
            get { return "// Excel exporter does not support macros. Use another file format."; }
            set { }
        }

        public String DisplayName
        {
            get { return "Excel Workbook"; }
        }

        public String Extension
        {
            get { return "xls"; }
        }

        public bool Importer
        {
            get { return true; }
        }

        public bool Exporter
        {
            get { return true; }
        }
    }
}
