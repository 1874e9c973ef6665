/*
 * Handles dish and special-dish links by selecting the linked dish in the session and routing to
 * the kitchen page.
 */
using System.Collections.Generic;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Infrastructure.LinkAction
{
    internal class ChefDishLinkActionApplier : IChefLinkActionApplier
    {
        private readonly ChefSession _chefSession;

        public ChefDishLinkActionApplier(ChefSession chefSession)
        {
            _chefSession = chefSession;
            Links = new[] { ChefLink.OpenDish, ChefLink.OpenSpecialDish };
        }

        public IReadOnlyList<ChefLink> Links { get; }

        public bool TryApply(ChefLinkAction linkAction, out ChefPage page)
        {
            if (_chefSession.Restaurant.AllDishes.TryGetValue(linkAction.DishId, out var dish)
                    && (ReferenceEquals(dish, _chefSession.Restaurant.SpecialDish) || dish.Category.CategorySet.IsUnlocked))
            {
                _chefSession.CurrentDish = dish;
                // The current category comes from the restaurant's display mapping for the dish,
                // not from dish.Category directly.
                _chefSession.CurrentCategory = _chefSession.Restaurant.GetDisplayCategoryForDish(dish);
                page = ChefPage.Kitchen;
                return true;
            }

            page = ChefPage.Undefined;
            return false;
        }
    }
}
