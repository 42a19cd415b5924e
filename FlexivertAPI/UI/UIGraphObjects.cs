/*
 * Adds the editor's own data to vertices and edges: selection, a mark that draws them highlighted,
 * label offsets, and shape and size for vertices or curve settings for edges. The properties only
 * store values; VertexView and EdgeView read them and supply defaults for plain model objects.
 * ISelectable lets the editor select vertices and edges alike. UIVertex meets IPositioned through
 * the X and Y it inherits from Vertex, and edges are left without a position of their own.
 */
using System.ComponentModel;
using Flexivert.Drawing;

namespace Flexivert.UI
{
    public interface ISelectable
    {
        bool Selected { get; set; }
    }

    public interface IPositioned
    {
        float X { get; set; }
        float Y { get; set; }
    }

    /// <summary>
    /// A vertex as the editor shows it. A marked vertex is drawn highlighted.
    /// </summary>
    public class UIVertex : Vertex, ISelectable, IPositioned
    {
        /// <summary>
        /// These defaults, 10 and Circle, are also what VertexView returns for a plain Vertex, so
        /// both kinds of vertex draw alike unless one is changed.
        /// </summary>
        float size = 10;
        Shapes shape = Shapes.Circle;
        bool selected, marked;
        float labelOffsetX, labelOffsetY;

        public UIVertex(float x, float y) : base(x, y)
        {
        }

        /// <summary>
        /// The radius in pixels.
        /// </summary>
        public float Size
        {
            get { return size; }
            set { size = value; }
        }

        public Shapes Shape
        {
            get { return shape; }
            set { shape = value; }
        }

        /// <summary>
        /// Browsable(false) keeps selection out of the property grid. Marked below stays listed, so
        /// the user can set it there.
        /// </summary>
        [Browsable(false)]
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public bool Marked
        {
            get { return marked; }
            set { marked = value; }
        }

        /// <summary>
        /// Moves the label from its usual place; at 0, 0 it stays there, which is also what
        /// VertexView gives a plain vertex.
        /// </summary>
        public float LabelOffsetX
        {
            get { return labelOffsetX; }
            set { labelOffsetX = value; }
        }

        public float LabelOffsetY
        {
            get { return labelOffsetY; }
            set { labelOffsetY = value; }
        }
    }

    /// <summary>
    /// An edge as the editor shows it, curved by CurveAngle and CurveControlPoint (see
    /// FVMath.CalcControlPoint). A marked edge is drawn highlighted.
    /// </summary>
    public class UIEdge : Edge, ISelectable
    {
        float curveAngle;
        /// <summary>
        /// 0.5 matches EdgeView's value for a plain Edge, and CurveAngle starts at 0 as EdgeView's
        /// does.
        /// </summary>
        float curveControlPoint = 0.5f;
        bool selected, marked;
        float labelOffsetX, labelOffsetY;

        public UIEdge(Vertex first, Vertex second) : base(first, second)
        {
        }

        public float CurveAngle
        {
            get { return curveAngle; }
            set { curveAngle = value; }
        }

        public float CurveControlPoint
        {
            get { return curveControlPoint; }
            set { curveControlPoint = value; }
        }

        /// <summary>
        /// Hidden from the property grid like the vertex's flag; Marked is left visible.
        /// </summary>
        [Browsable(false)]
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public bool Marked
        {
            get { return marked; }
            set { marked = value; }
        }

        public float LabelOffsetX
        {
            get { return labelOffsetX; }
            set { labelOffsetX = value; }
        }

        public float LabelOffsetY
        {
            get { return labelOffsetY; }
            set { labelOffsetY = value; }
        }
    }
}
