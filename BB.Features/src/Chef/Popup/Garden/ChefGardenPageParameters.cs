/*
 * Carries the garden model into a garden page controller; the model is set once in the constructor
 * and exposed as a read-only field.
 */
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Models;
// ReSharper disable InconsistentNaming

namespace BB.Features.Chef.Popup.Garden
{
    internal class ChefGardenPageParameters : ChefPageParametersBase
    {

		public readonly ChefGarden Garden;

        public ChefGardenPageParameters(ChefGarden garden)
        {
			Garden = garden;
        }
    }
}
