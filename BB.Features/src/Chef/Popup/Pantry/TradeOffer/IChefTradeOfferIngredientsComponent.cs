/*
 * Trade offer ingredients area that receives a read-only list of ingredient views to set up.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer
{
    internal interface IChefTradeOfferIngredientsComponent : IDisposable
    {
        void SetupIngredientTemplates(IReadOnlyList<IChefTradeOfferIngredientView> views);
    }
}
