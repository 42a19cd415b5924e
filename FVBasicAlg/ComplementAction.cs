/*
 * Toolbar button in the Algorithms category, shown with the Resources.gc image, that runs a new
 * Complement on the current graph through the host application's ApplyAlgorithm.
 */
using Flexivert.UI;
using System.Drawing;
using Flexivert.Plugins;

namespace FVBasicAlg
{
    public class ComplementAction : IToolbarAction
    {
        #region IToolbarAction Members

        public string DisplayName
        {
            get { return "Graph Complement"; }
        }

        public Image DisplayImage
        {
            get { return Resources.gc; }
        }

        public ActionCategories Category
        {
            get { return Flexivert.UI.ActionCategories.Algorithms; }
        }

        public void Perform(IFlexivertApplication app)
        {
            Complement c = new Complement();
            app.ApplyAlgorithm(c);
        }

        #endregion
    }
}
