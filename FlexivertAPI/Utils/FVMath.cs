using System;
using System.Drawing;

namespace Flexivert.Utils
{
    /// <summary>
    /// Float maths and the geometry of curved edges.
    /// </summary>
    public static class FVMath
    {
        public const float PI = (float)Math.PI;

        public static float Sin(float a)
        {
            return (float)Math.Sin(a);
        }

        public static float Cos(float a)
        {
            return (float)Math.Cos(a);
        }

        /// <summary>
        /// The direction from point 1 to point 2, in radians.
        /// </summary>
        public static float Angle(float x1, float y1, float x2, float y2)
        {
            return (float)Math.Atan2(y2 - y1, x2 - x1);
        }

        /// <summary>
        /// From the second vertex, turns angle away from the direction to the first vertex and
        /// goes cp times the edge's length. Angle 0 and cp 0.5 give the edge's middle.
        /// </summary>
        public static PointF CalcControlPoint(Edge e, float angle, float cp)
        {
            float dx = e.first.X - e.second.X, dy = e.first.Y - e.second.Y;
            float a = Angle(e.second.X, e.second.Y, e.first.X, e.first.Y) + angle;
            float d = (float)Math.Sqrt(dx * dx + dy * dy) * cp;
            return new PointF(e.second.X + d * Cos(a), e.second.Y + d * Sin(a));
        }

        /// <summary>
        /// The point on the drawn curve where the plotter puts the control dot, arrow and label.
        /// </summary>
        public static PointF CalcMidPoint(Edge e, float angle, float cp)
        {
            PointF c = CalcControlPoint(e, angle, cp);
            return new PointF(0.287496f * e.second.X + 0.444312f * c.X + 0.268192f * e.first.X,
                0.287496f * e.second.Y + 0.444312f * c.Y + 0.268192f * e.first.Y);
        }
    }
}
