using Flexivert.Plugins;
using Flexivert;
using Flexivert.UI;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Drawing;

namespace MSTAlgorithms
{
    public class Kruskal : IGraphAlgorithm, IToolbarAction
    {
        #region IGraphAlgorithm Members

        public virtual string DisplayName
        {
            // The backslash splits the name into a group and an entry.
            get { return @"Minimum Spanning Tree\Kruskal"; }
        }

        public virtual GraphTypes Target
        {
            get { return GraphTypes.Undirected; }
        }

        public virtual ActionCategories Category
        {
            get { return ActionCategories.Algorithms; }
        }

        public virtual void Perform(IFlexivertApplication app)
        {
            // Hands this instance to the host, which runs it.
            app.ApplyAlgorithm(this);
        }

        #endregion
        #region IToolbarAction Members

        /// <summary>
        /// Builds a new ResourceManager and looks up "AlgIcon" in the "MST.Res" resources of this
        /// assembly on every read, so the cast yields null if that resource is absent.
        /// </summary>
        public virtual Image DisplayImage { get { return (Image)new ResourceManager("MST.Res", Assembly.GetExecutingAssembly()).GetObject("AlgIcon"); } }
        #endregion
    }
}
