/*
 * Trade offer ingredient view set up from its view model; IsTouchAllowedFunc is a settable
 * predicate over a touch Point.
 */
using System;
using BB.Assets;
using BB.Features.Chef.Popup.Pantry.TradeOffer.ViewModels;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer
{
    internal interface IChefTradeOfferIngredientView : IContentView, IDisposableOwner, IDisposable
    {
        Func<Point, bool> IsTouchAllowedFunc { get; set; }

        void Setup(ChefTradeOfferIngredientViewModel viewModel);
    }
}
