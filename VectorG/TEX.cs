/*
 * Exports a graph as a LaTeX article whose only figure is a picture environment, and does not
 * import. Save computes the same padded bounding box as the SVG exporter and picks a unit length
 * that fits the box to the page. It then writes a fixed preamble, one \bezier curve per edge with
 * optional arrowheads and labels, and one filled circle per vertex. Graph y coordinates are
 * flipped because the picture's y axis points up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Flexivert;
using Flexivert.UI;
using Flexivert.Utils;
using System.IO;
using System.Drawing;
using Flexivert.Plugins;

namespace VectorG
{
	public class TEX : IGraphStorageManager
	{
		private IFVPluginManager pluginManager;

		#region IFlexivertPlugin Members

		public IFVPluginManager PluginManager { set { pluginManager = value; } }

		public string DisplayName
		{
			get
			{
				return "Tex File";
			}
		}

		public string Extension
		{
			get
			{
				return "tex";
			}
		}

		public bool Importer
		{
			get { return false; }
		}

		public bool Exporter
		{
			get { return true; }
		}

		#endregion

		/// <summary>
		/// Returns false when a vertex is not a UIVertex or when TeXPath is null or empty, and
		/// writes no file in either case.
		/// </summary>
		public bool Save(Graph graph, string TeXPath)
		{
			float minPointY = 1024.0f;
			float minPointX = 1024.0f;
			float maxPointX = 0;
			float maxPointY = 0;

			for (int i = 0; i < graph.VertexCount; i++)
			{
				if (!(graph[i] is UIVertex))
				{
					return false;
				}
				VertexView view = new VertexView(graph[i]);
				if ((view.X - view.Size - 1) < minPointX)
				{
					minPointX = view.X - view.Size - 1;
				}
				if ((view.X + view.Size) > maxPointX)
				{
					maxPointX = view.X + view.Size + 1;
				}
				if ((view.Y - view.Size - 1) < minPointY)
				{
					minPointY = view.Y - view.Size - 1;
				}
				if ((view.Y + view.Size + 1) > maxPointY)
				{
					maxPointY = view.Y + view.Size + 1;
				}
			}

			if (TeXPath == "" || TeXPath == null)
				return false;

			// Any existing file is deleted first; File.CreateText then creates a new one.
			if (File.Exists(TeXPath))
				File.Delete(TeXPath);

			float scaleX = 170.0f / (maxPointX - minPointX);
			float scaleY = 277.0f / (maxPointY - minPointY);
			float scale = Math.Min(scaleX, scaleY);
			StreamWriter file = File.CreateText(TeXPath);
			file.WriteLine(@"\documentclass[12pt,bezier]{article}");
			file.WriteLine(@"\textwidth = 15 cm");
			file.WriteLine(@"\textheight = 21.2 cm");
			file.WriteLine(@"\oddsidemargin = 0 cm");
			file.WriteLine(@"\evensidemargin = 0 cm");
			file.WriteLine(@"\topmargin = -1 cm");
			file.WriteLine(@"\parskip = 1.5 mm");
			file.WriteLine(@"\parindent = 5 mm");
			file.WriteLine(@"%");
			file.WriteLine(@"\def\bfG{\mbox{\boldmath$G$}}");
			file.WriteLine(@"");
			file.WriteLine(@"\title{A Sample}");
			file.WriteLine(@"\input{epsf}");
			file.WriteLine(@"%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%");
			file.WriteLine(@"\pagestyle{plain}");
			file.WriteLine(@"%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%");
			file.WriteLine(@"\def\emline#1#2#3#4#5#6{\put(#4,#5){\special{em:lineto}}}");
			file.WriteLine(@"\def\newpic#1{}");
			file.WriteLine(@"%");
			file.WriteLine(@"");
			file.WriteLine(@"\author{Neurograph}");
			file.WriteLine(@"%");
			file.WriteLine(@"\date{}");
			file.WriteLine(@"");
			file.WriteLine(@"\begin{document}");
			file.WriteLine(@"");
			file.WriteLine(@"\begin{figure}[h]");
			file.WriteLine(@"%");
			file.WriteLine(@"\def\emline#1#2#3#4#5#6{%");
			file.WriteLine(@"%");
			file.WriteLine(@"\put(#1,#2){\special{em:moveto}}%");
			file.WriteLine(@"%");
			file.WriteLine(@"\put(#4,#5){\special{em:lineto}}}");
			file.WriteLine(@"%");
			file.WriteLine(@"\def\newpic#1{}");
			file.WriteLine(@"%");
			file.WriteLine(@"%\pagestyle{empty}");
			file.WriteLine(@"%");
			// InvariantCulture keeps a dot as the decimal separator, which TeX needs.
			file.WriteLine(@"\unitlength " + scale.ToString(CultureInfo.InvariantCulture) + @"mm");
			file.WriteLine(@"%");
			file.WriteLine(@"\special{em:linewidth 0.4pt}");
			file.WriteLine(@"%");
			file.WriteLine(@"\linethickness{0.4pt}");
			file.WriteLine(@"%");
			file.WriteLine(@"\begin{picture}(0, 0)(0,0)");
			file.WriteLine(@"%");
			file.WriteLine(@"%Vertices");

			// Picture x is shifted by -30 minus the box's left edge, and y by -100; with minPointX
			// 89, a vertex at X 100 lands at 100 - 119 = -19.
			int x = -30 - (int)minPointX;
			int y = -100;


			// pageHeight is the box height, and pageHeight - Y turns the screen's downward y into
			// the picture's upward y for endpoints, control points and vertices alike.
			int pageHeight = (int)(maxPointY - minPointY);

			List<Edge> edges = graph.GetAllEdges();
			for (int i = 0; i < edges.Count; i++)
			{
				UIEdge e = (UIEdge)edges[i];
				file.WriteLine("%Edge No. " + i);
				// Endpoints are floored to whole units because picture coordinates are written as
				// integers.
				int beginX = (int)System.Math.Floor(e.first.X) + x;
				int beginY = (int)System.Math.Floor((pageHeight - e.first.Y)) + y;
				int endX = (int)System.Math.Floor(e.second.X) + x;
				int endY = (int)System.Math.Floor((pageHeight - e.second.Y)) + y;

				PointF cp = FVMath.CalcControlPoint(e, e.CurveAngle, e.CurveControlPoint);
				int cx = (int)cp.X;
				int cy = (int)cp.Y;
				cx += x;
				cy = pageHeight - cy + y;

				// \bezier{500} draws a quadratic curve of 500 points through the start, control
				// and end points, matching the SVG path.
				file.Write(@"\bezier{500}(" + beginX + ", " + beginY + @")(");
				file.Write(cx + ", " + cy + @")(");
				file.WriteLine(endX + ", " + endY + @")");

				if (graph.Type == GraphTypes.Directed)
				{
					// The arrowhead tip sits half the target vertex's Size back from the end
					// point, along the edge direction corrected by the curve angle. It is drawn as
					// two 6-unit strokes at angle ±0.3, each a \bezier whose control point is its
					// midpoint, so each stroke is straight.
					float angle = FVMath.Angle(beginX, beginY, endX, endY) - e.CurveAngle;
					int x1 = endX - (int)(((UIVertex)edges[i].second).Size / 2f * FVMath.Cos(angle));
					int y1 = endY - (int)(((UIVertex)edges[i].second).Size / 2f * FVMath.Sin(angle));
					int y2 = y1 + (int)(-6 * FVMath.Sin(angle + 0.3f));
					int x2 = x1 + (int)(-6 * FVMath.Cos(angle + 0.3f));
					file.Write(@"\bezier{500}(" + x1 + ", " + y1 + @")(");
					file.Write((x2 + x1) / 2 + ", " + (y2 + y1) / 2 + @")(");
					file.WriteLine(x2 + ", " + y2 + @")");
					y2 = y1 + (int)(-6 * FVMath.Sin(angle - 0.3f));
					x2 = x1 + (int)(-6 * FVMath.Cos(angle - 0.3f));
					file.Write(@"\bezier{500}(" + x1 + ", " + y1 + @")(");
					file.Write((x2 + x1) / 2 + ", " + (y2 + y1) / 2 + @")(");
					file.WriteLine(x2 + ", " + y2 + @")");
				}
				if (graph.EdgeLabels && e.Label != null)
				{
					// Edge labels are centred on the control point plus the label offset; the y
					// offset is subtracted because the axis is flipped.
					file.WriteLine(@"\put(" + (cx + e.LabelOffsetX).ToString(CultureInfo.InvariantCulture) + "," + (cy - e.LabelOffsetY).ToString(CultureInfo.InvariantCulture) + @"){\makebox(0, 0)[cc]{" + e.Label + @"}}");
				}
			}
			for (int i = 0; i < graph.VertexCount; i++)
			{
				file.WriteLine("%Vertex No. " + i);
				UIVertex uiVertex = (UIVertex)graph[i];
				int cx = (int)uiVertex.X + x;
				int cy = (int)(pageHeight - uiVertex.Y) + y;
				// \circle* draws a filled disk whose diameter is the vertex Size, in picture
				// units.
				file.WriteLine(@"\put(" + cx + "," + cy + @"){\circle*{" + uiVertex.Size.ToString(CultureInfo.InvariantCulture) + @"}}");
				if (graph.VertexLabels && uiVertex.Label != null)
				{
					// Vertex labels use the same flipped-offset placement as edge labels, with the
					// offsets truncated to integers.
					file.WriteLine(@"\put(" + (cx + (int)uiVertex.LabelOffsetX) + "," + (cy - (int)uiVertex.LabelOffsetY) + @"){\makebox(0, 0)[cc]{" + uiVertex.Label + @"}}");
				}
			}

			/////// End
			file.WriteLine("");
			// The environments close in the reverse order of opening: picture, figure, document.
			file.WriteLine("\\end{picture}");
			file.WriteLine("\\end{figure}");
			file.WriteLine("\\end{document}");

			// C l o s e   t h e   s t r e a m 
			file.Close();

			return true;
		}
        
        // It's safer not to load TeX files - could be corrupted by user
        public Graph Load(string TeXPath)
        {
            return null;
        }

        /// <summary>
        /// Code returns null, and assignments are ignored.
        /// </summary>
        public string Code
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

    }
}
