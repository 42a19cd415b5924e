/*
 * Copies a UI vertex's position and display settings into a new vertex with a core number, which
 * starts at zero until CoreAlgorithm.Apply sets it while peeling.
 */
using Flexivert;
using Flexivert.UI;

namespace Core
{
    public class CoreVertex : UIVertex
    {
        private int core_number;

        /// <summary>
        /// Only X and Y pass through the base constructor; other settings are copied one by one
        /// below.
        /// </summary>
        public CoreVertex(UIVertex v) : base(v.X, v.Y)
        {
            this.core_number = 0;

            this.Color = v.Color;
            this.Label = v.Label;
            this.LabelOffsetX = v.LabelOffsetX;
            this.LabelOffsetY = v.LabelOffsetY;
            this.Selected = v.Selected;
            this.Size = v.Size;
        }

        public int CoreNumber
        {
            get
            {
                return core_number;
            }
            set
            {
                core_number = value;
            }
        }
    }
}
