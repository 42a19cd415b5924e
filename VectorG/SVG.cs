/*
 * Exports a graph as an SVG 1.1 document for an A4 page and does not import. Save first scans the
 * vertices for a bounding box padded by each vertex's size. It then writes the viewBox, one
 * quadratic path per edge and one circle per vertex into a single string, and writes that string
 * to the file. EdgeXML and VertexXML each return one element as text and read geometry through
 * EdgeView and VertexView.
 */
using System;
using System.Globalization;

using Flexivert;
using Flexivert.UI;
using Flexivert.Utils;
using System.IO;
using System.Drawing;
using System.Xml;
using Flexivert.Plugins;

namespace VectorG
{
	public class SVG : IGraphStorageManager
	{
		private IFVPluginManager pluginManager;

		#region IFlexivertPlugin Members

		public IFVPluginManager PluginManager { set { pluginManager = value; } }

		public string DisplayName
		{
			get
			{
				return "Scalable Vector Graphics";
			}
		}

		public string Extension
		{
			get
			{
				return "svg";
			}
		}

		/// <summary>
		/// Load returns null, so the class reports itself as export-only.
		/// </summary>
		public bool Importer
		{
			get { return false; }
		}

		public bool Exporter
		{
			get { return true; }
		}

		#endregion


		private static readonly string svgHead =
			"<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
			"<!DOCTYPE svg PUBLIC \"-//W3C//DTD SVG 1.1//EN\" \"http://www.w3.org/Graphics/SVG/1.1/DTD/svg11.dtd\">\r\n";

		#region Item Members

		/// <summary>
		/// Returns false, without writing any file, when a vertex is not a UIVertex; otherwise it
		/// overwrites fileName and returns true.
		/// </summary>
		public bool Save(Graph graph, string fileName)
		{
			string str = svgHead;

			// The box starts at 1024 for the minimums and 0 for the maximums, and each vertex
			// widens it by its size plus one unit; a vertex at X 100 with Size 10 gives a left
			// edge of 89 and a right edge of 111.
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

			RectangleF rect = new RectangleF(minPointX, minPointY, maxPointX - minPointX, maxPointY - minPointY);
			if (rect.Width < 300) rect.Width = 300;
			if (rect.Height < 300) rect.Height = 300;

			// The box is then kept no flatter than 210:290; a box 300 wide gets a height of 300 ×
			// 290 / 210 ≈ 414.3.
			if (rect.Height < 290.0f * rect.Width / 210.0f)
			{
				rect.Height = 290.0f * rect.Width / 210.0f;
			}

			// The viewBox takes the lowest coordinates and the extents, as numbers in the invariant
			// culture like every number below.
			str +=
				"<svg width=\"210mm\" height=\"297mm\"" +
				" viewBox=\"" + String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", minPointX, minPointY, maxPointX - minPointX, maxPointY - minPointY) + "\"" +
				" version=\"1.1\" xmlns=\"http://www.w3.org/2000/svg\">\r\n";

			// Edges are written before vertices because SVG paints in document order, so the
			// circles cover the edge ends.
			foreach (Edge e in graph.GetAllEdges())
			{
				str += EdgeXML((UIEdge)e, rect);
			}
			for (int i = 0; i < graph.VertexCount; i++)
			{
				str += VertexXML((UIVertex)graph[i], rect);
			}

			str += "</svg>";

			StreamWriter file;
			file = new StreamWriter(fileName, false);
			file.WriteLine(str);
			file.Close();

			return true;
		}

		#endregion

        #region IGraphStorageManager Members

        public Graph Load(string fileName)
        {
            return null;
        }

        #endregion

        /// <summary>
        /// SetNamedItem replaces any attribute of the same name on node, so repeated calls
        /// overwrite it rather than add a duplicate.
        /// </summary>
        private void SetProperty(XmlDocument doc, XmlNode node, string name, string value)
        {
            XmlNode propNode = doc.CreateNode(XmlNodeType.Attribute, name, null);
            propNode.Value = value;
            node.Attributes.SetNamedItem(propNode);
        }


        private string VertexXML(UIVertex v, RectangleF rect)
        {
            VertexView vv = new VertexView(v);
            float x = vv.X;
            float y = vv.Y;
            float r = vv.Size;

            string cr, cg, cb, color;
            // The x format gives lowercase hex without padding, so each channel is padded to two
            // digits; R = 5 gives "5" and then "05", keeping the #rrggbb form.
            cr = String.Format("{0:x}", v.Color.R);
            cg = String.Format("{0:x}", v.Color.G);
            cb = String.Format("{0:x}", v.Color.B);
            if (cr.Length == 1) cr = "0" + cr;
            if (cg.Length == 1) cg = "0" + cg;
            if (cb.Length == 1) cb = "0" + cb;
            color = "#" + cr + cg + cb;

            return String.Format(CultureInfo.InvariantCulture, "\t<circle cx=\"{0}\" cy=\"{1}\" r=\"{2}\" fill=\"{3}\" stroke=\"black\" stroke-width=\"1\" />\r\n", x, y, r, color);
        }

        /// <summary>
        /// Draws the edge as a quadratic Bézier from the first endpoint, through the control point
        /// from FVMath.CalcControlPoint, to the second endpoint, with the stroke width taken from
        /// EdgeView.
        /// </summary>
        private string EdgeXML(UIEdge e, RectangleF rect)
        {
            EdgeView ev = new EdgeView(e);
            float x1 = e.first.X;
            float y1 = e.first.Y;
            float x2 = e.second.X;
            float y2 = e.second.Y;
            PointF control = FVMath.CalcControlPoint(e, e.CurveAngle, e.CurveControlPoint);
            float w = ev.Width;
            return
                String.Format(CultureInfo.InvariantCulture, "\t<path d=\"M{0},{1} Q{2},{3} {4},{5}\" fill=\"none\" stroke=\"black\" stroke-width=\"{6}\" />", x1, y1, control.X, control.Y, x2, y2, w);
        }

        #region IGraphStorageManager Members


        /// <summary>
        /// Code is an empty string, and assignments are ignored.
        /// </summary>
        public string Code
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        #endregion
    }
}
