/*
 * Generates a complete graph of configurable size. InsertInto adds Vertices new vertices spaced
 * evenly on a circle fitted inside the given rectangle, then joins every pair. Directed graphs get
 * both directions of each pair as curved edges; other types get one straight edge per pair. It
 * always reports success.
 */
using System;
using System.Collections.Generic;
using Flexivert.Plugins;
using Flexivert;
using System.Drawing;
using Flexivert.UI;
using Flexivert.Utils;
using System.Windows.Forms;
using System.ComponentModel;

namespace FVBasicAlg
{
    public class CompleteGraph : IGraphGenerator
    {
        #region IGraphGenerator Members

        public string DisplayName
        {
            get { return "Complete Graph"; }
        }

        public GraphTypes Target
        {
            get { return GraphTypes.All; }
        }

        //Controls PropertyGrid

        int vcount = 3;
        /// <summary>
        /// Defaults to three vertices.
        /// </summary>
        [Description("The number of vertices the complete graph should have.")]
        [Category("Misc")]
        public int Vertices
        {
            get { return vcount; }
            set { vcount = value; }
        }


        public bool InsertInto(Graph graph, RectangleF rect)
        {
            // Insets the area by 10 units on each side and fits a circle of radius lgh into it. A
            // 220 by 120 area gives lgh 50, and with four vertices vertex 0 lands at (Left+110,
            // Top+60).
            rect.Width -= 20;
            rect.Height -= 20;
            float lgh = Math.Min(rect.Width, rect.Height) / 2;
            float da = FVMath.PI * 2.0f / vcount;
            List<Vertex> verts = new List<Vertex>();
            for (float i = 0; i < vcount; i++)
            {
                Vertex v = new UIVertex(10 + rect.Left + (lgh + lgh * FVMath.Cos(i * da)), 10 + rect.Top + (lgh + lgh * FVMath.Sin(i * da)));
                graph.AddVertex(v);
                verts.Add(v);
            }
            if (graph.Type == GraphTypes.Directed)
            {
                // Each ordered pair with i≠j gets its own edge with CurveAngle π/12, so n vertices
                // produce n(n-1) edges.
                for (int i = 0; i < vcount; i++)
                {
                    for (int j = 0; j < vcount; j++)
                    {
                        if (i != j)
                        {
                            UIEdge e = new UIEdge(verts[i], verts[j]);
                            e.CurveAngle = (float)(Math.PI / 12);
                            graph.AddEdge(e);
                        }
                    }

                }
            }
            else
            {
                for (int i = 0; i < vcount; i++)
                {
                    for (int j = 0; j < i; j++)
                    {
                        if (i != j)
                        {
                            UIEdge e = new UIEdge(verts[i], verts[j]);
                            graph.AddEdge(e);
                        }
                    }
                }
            }

            return true;
        }

        #endregion
    }
}
