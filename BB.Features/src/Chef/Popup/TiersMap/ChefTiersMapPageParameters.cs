/*
 * Carries the tiers map showing mode into ChefTiersMapPageController, which copies it at
 * construction and passes it on to the tiers map popup.
 */
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.TiersMapPopup;

namespace BB.Features.Chef.Popup.TiersMap
{
    internal class ChefTiersMapPageParameters : ChefPageParametersBase
    {
        public readonly ChefTiersMapShowingMode ShowingMode;

        public ChefTiersMapPageParameters(ChefTiersMapShowingMode showingMode)
            : base()
        {
            ShowingMode = showingMode;
        }
    }
}
