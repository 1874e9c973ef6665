/*
 * Pantry buttons panel in which the trade-offer and pantry-pass buttons can each be shown or
 * hidden and raise click events; the panel also receives the pantry passes with one shared benefit
 * model.
 */
using System;
using System.Collections.Generic;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    internal interface IChefPantryButtonsPanelComponent : IDisposable
    {
        event Action TradeOfferButtonClicked;
        event Action PantryPassButtonClicked;

        void ShowTradeOfferButton();

        void HideTradeOfferButton();

        void ShowPantryPassButton();

        void HidePantryPassButton();

        void SetPantryPasses(
            IReadOnlyList<ChefPantryPassModel> pantryPasses,
            ChefPantryPassBenefitModel pantryPassBenefit
        );
    }
}
