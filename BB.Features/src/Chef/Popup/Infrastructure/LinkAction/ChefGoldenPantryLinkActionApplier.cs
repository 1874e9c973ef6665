/*
 * Routes golden pantry links to the golden pantry page only while the provider's model reports
 * available pantry passes; otherwise the link fails with Undefined.
 */
using System.Collections.Generic;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Infrastructure.LinkAction
{
    internal class ChefGoldenPantryLinkActionApplier : IChefLinkActionApplier
    {
        private readonly IChefGoldenPantryDataProvider _goldenPantryDataProvider;

        public ChefGoldenPantryLinkActionApplier(IChefGoldenPantryDataProvider goldenPantryDataProvider)
        {
            _goldenPantryDataProvider = goldenPantryDataProvider;
            Links = new[] { ChefLink.OpenGoldenPantry };
        }

        public IReadOnlyList<ChefLink> Links { get; }

        public bool TryApply(ChefLinkAction linkAction, out ChefPage page)
        {
            // The link's own fields are not read; the decision rests only on the provider's
            // current model.
            if (_goldenPantryDataProvider.Model.HasAvailablePantryPasses)
            {
                page = ChefPage.GoldenPantry;
                return true;
            }
            page = ChefPage.Undefined;
            return false;
        }
    }
}
