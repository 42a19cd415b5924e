/*
 * Graph vertex for one author, holding the author's id, name, citation count and h value for
 * display in a property grid. The name also serves as the vertex label and the list text.
 * GetAuthorVertices sets only the id and the name.
 */
using System.ComponentModel;
using Flexivert.UI;

namespace CollabGraph
{
    public class AuthorVertex : UIVertex
    {
        private int id;
        private string name;
        /// <summary>
        /// These are short fields, so they hold values from -32768 to 32767.
        /// </summary>
        private short citations, h;

        public AuthorVertex() : base(0, 0)
        {
        }

        /// <summary>
        /// Hidden from the property grid. The setter discards any assignment, so the label always
        /// follows AuthorName.
        /// </summary>
        [Browsable(false)]
        public override string Label
        {
            get
            {
                return name;
            }
            set
            {
            }
        }

        [Category("Author Information")]
        [Description("The name of the author represented by this vertex.")]
        public string AuthorName
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [Category("Author Information")]
        [Description("The MathSciNet Id of the author represented by this vertex.")]
        public int AuthorId
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        [Category("Author Information")]
        [Description("The total number of references to the author's publications")]
        public short Citations
        {
            get
            {
                return citations;
            }
            set
            {
                citations = value;
            }
        }

        [Category("Author Information")]
        [Description("Author's h-Number")]
        public short HNumber
        {
            get
            {
                return this.h;
            }
            set
            {
                this.h = value;
            }
        }

        /// <summary>
        /// Returns the name so that list controls such as lstAuthors show the author's name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }
}
