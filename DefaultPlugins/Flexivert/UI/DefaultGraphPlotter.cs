/*
 * Renders a graph onto a GDI+ surface. It clears the clip area to white, draws every edge as a
 * curve, and then draws each vertex shape over the edges. Positions come from VertexView and
 * EdgeView wrappers and are mapped to the screen as coordinate × opts.Zoom + opts.DX/DY. The
 * caller's smoothing mode is switched to anti-aliasing for the drawing and restored at the end.
 */
using System;
using Flexivert.Plugins;
using Flexivert;
using Flexivert.Utils;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

namespace Flexivert.UI
{
	public sealed class DefaultGraphPlotter : IGraphPlotter
	{
		static CustomLineCap endCap;
		static Font lblFont;
		static Pen vsp;
		static Brush selectBrush;
		/// <summary>
		/// Builds the shared font, pen and brushes once for every instance. The selection brush is
		/// black with alpha 75, so it darkens whatever it covers.
		/// </summary>
		static DefaultGraphPlotter()
		{
			lblFont = new Font("Tahoma", 10.0f, FontStyle.Regular, GraphicsUnit.Pixel);
			vsp = new Pen( Brushes.Black, 2.0f );
			selectBrush = new SolidBrush( Color.FromArgb(75, 0, 0, 0) );
			GraphicsPath cap = new GraphicsPath();
			cap.AddLine(0, -4, -6, -15);
			cap.AddLine(0, -4, 6, -15);
			endCap = new CustomLineCap(null, cap);
		}

		#region Class Members
		#region Properties
		public string DisplayName
		{
			get
			{
				return "Default Graph Plotter";
			}
		}
		#endregion

		#region Methods
		public void Plot(Graph graph, Graphics g, PlottingOptions opts)
		{
			g.FillRectangle(Brushes.White, g.ClipBounds.Left, g.ClipBounds.Top, g.ClipBounds.Width, g.ClipBounds.Height);
			List<Edge> edges = graph.GetAllEdges();
			Pen pen;

			string lbl;
			// One view object of each kind is reused, with ViewVertex or ViewEdge reassigned for
			// each item.
			VertexView s = new VertexView(null), e = new VertexView(null);
			EdgeView ev = new EdgeView(null);
			
			SmoothingMode smode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			#region Edges
			for (int i = 0; i < edges.Count; i++)
			{
				Edge edge = edges[i];
				ev.ViewEdge = edge;
				if(edge is ISelectable)
				{
					ISelectable ed = (ISelectable)edge;
					// Selected edges are drawn at twice the view width. A new pen is made for each
					// edge and disposed at the end of the loop body.
					pen = new Pen(ev.Color, (ed.Selected?ev.Width * 2:ev.Width));
				}
				else
				{
					pen = new Pen(ev.Color, ev.Width);
				}

				s.ViewVertex = edge.first;
				e.ViewVertex = edge.second;
				float ax = s.X * opts.Zoom + opts.DX, ay = s.Y * opts.Zoom + opts.DY;
				float bx = e.X * opts.Zoom + opts.DX, by = e.Y * opts.Zoom + opts.DY;
				
				// The control point comes back in graph coordinates, so it gets the same zoom and
				// offset as the endpoints.
				PointF cp = FVMath.CalcControlPoint(edge, ev.CurveAngle, ev.CurveControlPoint);
				cp.X *= opts.Zoom;
				cp.Y *= opts.Zoom;
				cp.X += opts.DX; cp.Y += opts.DY;

				// The curve runs from the second vertex to the first, and both trailing Bezier
				// points are set to the first vertex.
				g.DrawBezier(pen, new PointF(bx, by),  new PointF(cp.X, cp.Y), new PointF(ax, ay), new PointF(ax, ay));
				// These weights are the cubic Bezier blend at t = 0.34 for the points b, cp, a, a:
				// 0.66³ = 0.287496 and 3·0.66²·0.34 = 0.444312. They sum to 1, so cp becomes a
				// point on the drawn curve, where the arrowhead, marker and label are placed.
				cp.X = 0.287496f * bx + 0.444312f * cp.X + 0.268192f * ax;
				cp.Y = 0.287496f * by + 0.444312f * cp.Y + 0.268192f * ay;
				
				if(graph.Type == GraphTypes.Directed)
				{
					// Two 10-unit strokes at the angle ±0.3 form the arrowhead.
					float angle = FVMath.Angle(ax, ay, bx, by);
					g.DrawLine(pen, cp.X, cp.Y, cp.X - 10 * FVMath.Cos(angle + 0.3F), cp.Y - 10 * FVMath.Sin(angle + 0.3F));
					g.DrawLine(pen, cp.X, cp.Y, cp.X - 10 * FVMath.Cos(angle - 0.3F), cp.Y - 10 * FVMath.Sin(angle - 0.3F));
				}

				if(opts.ControlPoints)
					g.FillEllipse(Brushes.Black, cp.X - 3, cp.Y - 3, 6, 6);
				if(graph.EdgeLabels)
				{
					lbl = edges[i].Label;
					// The edge label is centered horizontally on the curve point, then moved by
					// the view's label offset.
					if (lbl != null)
						g.DrawString(lbl, lblFont, Brushes.Navy, cp.X + ev.LabelOffsetX - g.MeasureString(lbl, lblFont).Width / 2.0f, cp.Y + ev.LabelOffsetY);
				}
				pen.Dispose();
			}
			#endregion

			#region Vertices
			for(int i = 0; i < graph.VertexCount; i++)
			{
				Vertex vertex = graph[i];
				s.ViewVertex = vertex;
				GraphicsPath face = new GraphicsPath();
				// The center is scaled by the zoom but s.Size is not, so shapes keep a fixed size.
				// For example, X=100, Zoom=2, DX=10 and Size=8 give a 16-wide box with its left
				// edge at 202.
				Rectangle r = new Rectangle((int)(s.X * opts.Zoom + opts.DX - s.Size), (int)(s.Y * opts.Zoom + opts.DY - s.Size), (int)(s.Size * 2), (int)(s.Size * 2));
				// A shape value that no case matches leaves the path empty, so that vertex gets no
				// face, border or overlay.
				switch(s.Shape)
				{
					case Drawing.Shapes.Triangle_Up:
						face.AddLines(new Point[]{new Point((r.Left + r.Right) / 2, r.Top), 
							new Point(r.Right, r.Bottom),
							new Point(r.Left, r.Bottom),
							new Point((r.Left + r.Right) / 2, r.Top)});
						break;
					case Drawing.Shapes.Triangle_Down:
						face.AddLines(new Point[]{new Point((r.Left + r.Right) / 2, r.Bottom), 
							new Point(r.Right, r.Top),
							new Point(r.Left, r.Top),
							new Point((r.Left + r.Right) / 2, r.Bottom)});
						break;
					case Drawing.Shapes.Triangle_Left:
						face.AddLines(new Point[]{new Point(r.Left, (r.Top + r.Bottom) / 2), 
							new Point(r.Right, r.Top),
							new Point(r.Right, r.Bottom),
							new Point(r.Left, (r.Top + r.Bottom) / 2)});
						break;
					case Drawing.Shapes.Triangle_Right:
						face.AddLines(new Point[]{new Point(r.Right, (r.Top + r.Bottom) / 2), 
							new Point(r.Left, r.Top),
							new Point(r.Left, r.Bottom),
							new Point(r.Right, (r.Top + r.Bottom) / 2)});
						break;
					case Drawing.Shapes.Circle:
						face.AddArc(r, 0, 360);
						break;
					case Drawing.Shapes.Square:
						face.AddRectangle(r);
						break;
				}
				g.FillPath(s.FaceBrush, face);
				g.DrawPath(s.BorderPen, face);
				if(graph[i] is ISelectable && ((ISelectable)graph[i]).Selected)
					g.FillPath(selectBrush, face);
				if(graph.VertexLabels)
				{
					lbl = graph[i].Label;
					if(lbl != null)
					{
						// The vertex label is centered on the vertex in both directions before the
						// offset is added.
						SizeF sz = g.MeasureString(lbl, lblFont);
						g.DrawString(lbl, lblFont, Brushes.Blue, s.X * opts.Zoom + opts.DX + s.LabelOffsetX - sz.Width / 2.0f, s.Y * opts.Zoom + opts.DY + s.LabelOffsetY - sz.Height / 2.0f);
					}
				}
				face.Dispose();
			}
			#endregion
			g.SmoothingMode = smode;
		}
		#endregion
		#endregion
	}
}
