/*
 * Toolbar button in the Algorithms category, shown with the Resources.ra image, that applies a new
 * Rearrange to the current graph through the host application's ApplyAlgorithm.
 */
using Flexivert;
using Flexivert.UI;
using Flexivert.Plugins;
using Flexivert.Utils;

namespace FVBasicAlg
{
    public class RearrangeAction : IToolbarAction
    {
        #region IToolbarAction Members

        public string DisplayName
        {
            get { return "Rearrange Vertices"; }
        }

        public System.Drawing.Image DisplayImage
        {
            get { return Resources.ra; }
        }

        public ActionCategories Category
        {
            get { return  Flexivert.UI.ActionCategories.Algorithms; }
        }

        public void Perform(IFlexivertApplication app)
        {
            Rearrange r = new Rearrange();
            app.ApplyAlgorithm(r);
        }

        #endregion
    }
}
