/*
 * Reads any vertex or edge for drawing, whether or not it carries editor data. Each view casts its
 * object once when it is set, and every getter returns the editor value or a fixed default. Marked
 * objects come out red and thicker. PlottingOptions holds the model-to-screen scale and offset and
 * whether edge control points are shown. Shapes lists the vertex outlines a plotter can draw.
 */
using System.Drawing;
using Flexivert.Drawing;

namespace Flexivert.UI
{
    /// <summary>
    /// Reads any vertex for drawing and exporting, with defaults where it is not a UIVertex.
    /// </summary>
    public class VertexView
    {
        Vertex vertex;
        UIVertex ui;

        public VertexView(Vertex v)
        {
            ViewVertex = v;
        }

        public Vertex ViewVertex
        {
            get { return vertex; }
            set
            {
                vertex = value;
                // "as" gives null for a plain Vertex, which each getter tests. A plain vertex then
                // reads Size 10, Circle, and offsets 0, 0.
                ui = value as UIVertex;
            }
        }

        public float X
        {
            // Position comes from the base Vertex, so it works for every kind of vertex.
            get { return vertex.X; }
        }

        public float Y
        {
            get { return vertex.Y; }
        }

        public float Size
        {
            get { return ui == null ? 10 : ui.Size; }
        }

        public Shapes Shape
        {
            get { return ui == null ? Shapes.Circle : ui.Shape; }
        }

        public float LabelOffsetX
        {
            get { return ui == null ? 0 : ui.LabelOffsetX; }
        }

        public float LabelOffsetY
        {
            get { return ui == null ? 0 : ui.LabelOffsetY; }
        }

        public Brush FaceBrush
        {
            // A new brush on every read; the caller owns it and should dispose it.
            get { return new SolidBrush(vertex.Color); }
        }

        public Pen BorderPen
        {
            // Marked gives a new 3-pixel red pen that the caller owns. Otherwise it gives
            // Pens.Black, a shared system pen that must not be disposed.
            get { return ui != null && ui.Marked ? new Pen(Color.Red, 3) : Pens.Black; }
        }
    }

    /// <summary>
    /// Reads any edge for drawing and exporting, with defaults where it is not a UIEdge.
    /// </summary>
    public class EdgeView
    {
        Edge edge;
        UIEdge ui;

        public EdgeView(Edge e)
        {
            ViewEdge = e;
        }

        public Edge ViewEdge
        {
            get { return edge; }
            set
            {
                edge = value;
                ui = value as UIEdge;
            }
        }

        public Color Color
        {
            // Marked UIEdges draw red; all other edges draw black.
            get { return ui != null && ui.Marked ? Color.Red : Color.Black; }
        }

        public float Width
        {
            // Marked UIEdges draw 3 wide; all other edges draw 1.5 wide.
            get { return ui != null && ui.Marked ? 3 : 1.5f; }
        }

        public float CurveAngle
        {
            get { return ui == null ? 0 : ui.CurveAngle; }
        }

        public float CurveControlPoint
        {
            // Same 0.5 default as a new UIEdge, so plain and editor edges curve alike by default.
            get { return ui == null ? 0.5f : ui.CurveControlPoint; }
        }

        public float LabelOffsetX
        {
            get { return ui == null ? 0 : ui.LabelOffsetX; }
        }

        public float LabelOffsetY
        {
            get { return ui == null ? 0 : ui.LabelOffsetY; }
        }
    }

    /// <summary>
    /// Model point (x, y) is drawn at (x * Zoom + DX, y * Zoom + DY).
    /// </summary>
    public class PlottingOptions
    {
        /// <summary>
        /// The defaults map model points unchanged: (40, 25) is drawn at (40, 25). With Zoom 2 and
        /// DX 10 it is drawn at (90, 50).
        /// </summary>
        float zoom = 1;
        float dx, dy;
        bool controlPoints = true;

        public float Zoom
        {
            get { return zoom; }
            set { zoom = value; }
        }

        public float DX
        {
            get { return dx; }
            set { dx = value; }
        }

        public float DY
        {
            get { return dy; }
            set { dy = value; }
        }

        /// <summary>
        /// Whether edges show the dot by which they are picked and curved.
        /// </summary>
        public bool ControlPoints
        {
            get { return controlPoints; }
            set { controlPoints = value; }
        }
    }
}

namespace Flexivert.Drawing
{
    public enum Shapes
    {
        Circle,
        Square,
        Triangle_Up,
        Triangle_Down,
        Triangle_Left,
        Triangle_Right
    }
}
