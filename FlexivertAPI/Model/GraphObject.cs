/*
 * Defines the model objects a graph holds. Every object can carry a label. A vertex adds a
 * position, a colour, and in- and out-degrees that only this assembly can set. It also gets an id
 * from a process-wide counter when it is constructed. An edge holds its two ends in public fields.
 */
using System.ComponentModel;
using System.Drawing;
using System.Threading;

namespace Flexivert
{
    public abstract class GraphObject
    {
        string label;

        public virtual string Label
        {
            get { return label; }
            set { label = value; }
        }
    }

    public class Vertex : GraphObject
    {
        static int lastId;
        /// <summary>
        /// Interlocked keeps ids distinct when vertices are made on several threads. The first
        /// vertex gets 1. After int.MaxValue the counter wraps negative, and the cast to uint
        /// carries on from 2147483648.
        /// </summary>
        readonly uint id = (uint)Interlocked.Increment(ref lastId);
        float x, y;
        Color color = Color.LightSkyBlue;
        int inDegree, outDegree;

        public Vertex(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Unique among all the vertices of this process.
        /// </summary>
        [Browsable(false)]
        public uint UniqueId
        {
            get { return id; }
        }

        public float X
        {
            get { return x; }
            set { x = value; }
        }

        public float Y
        {
            get { return y; }
            set { y = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public int InDegree
        {
            get { return inDegree; }
            // Only code in this assembly, such as a graph counting an added or removed edge,
            // changes the degrees; plug-ins only read them.
            internal set { inDegree = value; }
        }

        public int OutDegree
        {
            get { return outDegree; }
            internal set { outDegree = value; }
        }
    }

    public class Edge : GraphObject
    {
        /// <summary>
        /// Public fields, read and written directly by the graph when it looks up, counts or
        /// removes the edge's ends.
        /// </summary>
        public Vertex first;
        public Vertex second;

        public Edge(Vertex first, Vertex second)
        {
            this.first = first;
            this.second = second;
        }
    }
}
