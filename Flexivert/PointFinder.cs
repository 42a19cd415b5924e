/*
 * Indexes graph objects on a grid of cells, each _rw by _rh in size. Each object goes into a
 * PointRegion for the cell its point falls in, and that region is created on first Add. Find and
 * Remove look only in the cell of the given point. Add also widens a running bounding box, and
 * Clear does not reset that box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Flexivert.UI;

namespace Flexivert
{
    public class PointFinder
    {
        /// <summary>
        /// The minimums start at 1024 and the maximums at 0, so a box built only from points beyond
        /// 1024 still reports 1024 as its minimum.
        /// </summary>
        public float minx = 1024;
        public float miny = 1024;

        public float maxx;
        public float maxy;

        private Dictionary<int, PointRegion> cells = new Dictionary<int, PointRegion>();

        private int _rw;
        private int _rh;

        public PointFinder(int rw, int rh)
        {
            _rw = rw;
            _rh = rh;
        }

        public void Add(PointF p, GraphObject obj)
        {
            int r = (int)(p.X / _rw);
            int c = (int)(p.Y / _rh);

            // The key packs the column index into the low 10 bits. With rw = rh = 50 and p = (120,
            // 30), r = 2 and c = 0, giving key 2048. A column of 1024 or more spills into the next
            // row's keys.
            int key = (r << 10) + c;

            PointRegion pr;
            // A missing key makes the indexer throw, and the catch creates and stores a new region
            // for that cell.
            try
            {
                pr = cells[key];
            }
            catch
            {
                pr = new PointRegion(r, c);
                cells[key] = pr;
            }

            minx = Math.Min(p.X, minx);
            miny = Math.Min(p.Y, miny);
            maxx = Math.Max(p.X, maxx);
            maxy = Math.Max(p.Y, maxy);

            pr.Add(p, obj);
        }

        public void Remove(PointF p)
        {
            int r = (int)(p.X / _rw);
            int c = (int)(p.Y / _rh);

            int key = (r << 10) + c;
            try
            {
                PointRegion pr = cells[key];
                pr.Remove(p);
            }
            catch { }
        }

        public GraphObject Find(PointF p, float tol)
        {
            int r = (int)(p.X / _rw);
            int c = (int)(p.Y / _rh);

            int key = (r << 10) + c;

            try
            {
                PointRegion pr = cells[key];
                // tol is passed as the divisor that PointRegion.Get applies to vertex sizes and to
                // the edge hit radius.
                return pr.Get(p, tol);
            }
            catch
            {
                // A point whose cell was never filled finds nothing.
                return null;
            }
        }

        public void Clear()
        {
            cells.Clear();
        }
    }
}
