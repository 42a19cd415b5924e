/*
 * Keeps the graph objects of one grid cell and matches them against a point. Vertices are matched
 * by their centre and edges by their computed midpoint. The point given to Add is not stored, so
 * Remove and Get work positions out again from each object.
 */
using System.Collections.Generic;
using System.Drawing;
using Flexivert.UI;
using Flexivert.Utils;

namespace Flexivert {
	class PointRegion {
		private int _r;
		private int _c;

		private List<GraphObject> objects = new List<GraphObject>();

		public PointRegion(int r, int c) {
			_r = r;
			_c = c;
		}

		public int Row {
			get { return _r; }
		}

		public int Column {
			get { return _c; }
		}

		/// <summary>
		/// The point is ignored, so an object added under several points appears once per call.
		/// </summary>
		public void Add(PointF p, GraphObject obj) {
			objects.Add(obj);
		}

		public void Remove(PointF p) {
			for (int i = 0; i < objects.Count; ++i) {
				if (objects[i] is UIVertex) {
					UIVertex v = (UIVertex)objects[i];
					// A vertex is added under its four points, each Size away from its centre.
					if ((p.X == v.X - v.Size || p.X == v.X + v.Size) && p.Y == v.Y ||
						p.X == v.X && (p.Y == v.Y - v.Size || p.Y == v.Y + v.Size))
						objects.RemoveAt(i--);
				} else if (objects[i] is UIEdge) {
					UIEdge e = (UIEdge)objects[i];
					// An edge is removed only when its curve midpoint equals p exactly, as float
					// equality.
					PointF m = FVMath.CalcMidPoint(e, e.CurveAngle, e.CurveControlPoint);
					if (m.X == p.X && m.Y == p.Y)
						objects.RemoveAt(i--);
				}
			}
		}

		/// <summary>
		/// A vertex matches if its centre lies strictly within Size/zoom of p on both axes. For
		/// example, with zoom 2 and Size 10, s = 5, so a vertex at (100,100) matches p = (103,98).
		/// An edge matches if its midpoint lies within 2/zoom. The first match in list order is
		/// returned.
		/// </summary>
		public GraphObject Get(PointF p, float zoom) {
			float r = 2.0f / zoom;
			for (int i = 0; i < objects.Count; ++i) {
				if (objects[i] is UIVertex) {
					UIVertex v = (UIVertex)objects[i];
					float s = v.Size/zoom;

					if (v.X > p.X - s && v.X < p.X + s &&
						v.Y > p.Y - s && v.Y < p.Y + s) {
						return objects[i];
                    }
				} else if (objects[i] is UIEdge) {
					UIEdge e = (UIEdge)objects[i];
					PointF m = FVMath.CalcMidPoint(e, e.CurveAngle, e.CurveControlPoint);

					if (m.X > p.X - r && m.X < p.X + r &&
						m.Y > p.Y - r && m.Y < p.Y + r) {
						return objects[i];
                    }
				}
			}
			return null;
		}
	}
}
