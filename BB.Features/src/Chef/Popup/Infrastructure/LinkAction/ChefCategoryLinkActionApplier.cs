/*
 * Handles open-category links. It looks up the linked category and, when its set is unlocked,
 * makes it the session's current category and routes to the main page.
 */
using System.Collections.Generic;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Infrastructure.LinkAction
{
    internal class ChefCategoryLinkActionApplier : IChefLinkActionApplier
    {
        private readonly ChefSession _chefSession;

        public ChefCategoryLinkActionApplier(ChefSession chefSession)
        {
            _chefSession = chefSession;
            Links = new[] { ChefLink.OpenCategory };
        }

        public IReadOnlyList<ChefLink> Links { get; }

        public bool TryApply(ChefLinkAction linkAction, out ChefPage page)
        {
            // An unknown category id or a locked set both fail with Undefined and leave the
            // session unchanged.
            if (_chefSession.Restaurant.AllCategories.TryGetValue(linkAction.CategoryId, out var category)
                    && category.CategorySet.IsUnlocked)
            {
                _chefSession.CurrentCategory = category;
                page = ChefPage.Main;
                return true;
            }

            page = ChefPage.Undefined;
            return false;
        }
    }
}
