using System.Collections.Generic;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Infrastructure.LinkAction
{
    /// <summary>
    /// Opens Main on the linked feature-area tab unless the basket chase tooltip is pending.
    /// </summary>
    internal class ChefFeatureAreaLinkActionApplier : IChefLinkActionApplier
    {
        private readonly ChefSession _chefSession;

        public ChefFeatureAreaLinkActionApplier(ChefSession chefSession)
        {
            _chefSession = chefSession;
            Links = new[] { ChefLink.OpenFeatureArea };
        }

        public IReadOnlyList<ChefLink> Links { get; }

        public bool TryApply(ChefLinkAction linkAction, out ChefPage page)
        {
            // we don't want user to see the tab switching animation from basket to feature area when the tooltip is active.
            // the basket tooltip is a visual indicator for users to start basket chase when the page loads for the first time
            if (_chefSession.Mission.Tooltips.ShouldShowBasketChaseTooltip)
            {
                page = ChefPage.Undefined;
                return false;
            }

            // The tab type is stored only on success, so a refused link leaves the current tab
            // untouched.
            page = ChefPage.Main;
            _chefSession.CurrentFeatureAreaTabType = linkAction.FeatureAreaTabType;

            return true;
        }
    }
}
