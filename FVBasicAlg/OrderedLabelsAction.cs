/*
 * Toolbar button in the Algorithms category that applies a new OrderedLabels to the current graph
 * through ApplyAlgorithm; it uses the same Resources.ra image as RearrangeAction.
 */
using Flexivert;
using Flexivert.UI;
using Flexivert.Plugins;
using Flexivert.Utils;

namespace FVBasicAlg
{
    public class OrderedLabelsAction : IToolbarAction
    {
        #region IToolbarAction Members

        public string DisplayName
        {
            get { return "Auto-number Vertices"; }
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
            OrderedLabels o = new OrderedLabels();
            app.ApplyAlgorithm(o);
        }

        #endregion
    }
}
