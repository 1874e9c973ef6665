/*
 * Declares the one call through which a second-chance purchase model is handed over to be
 * recorded.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Views;
using Core;
using Monosyne;
using Monosyne.Actions;
using Monosyne.General;

namespace BB.Features.SecondChance
{
    /// <summary>
    /// Records a second-chance card purchase.
    /// </summary>
    public interface ISecondChanceEventDispatcher
    {
        void Add(SecondChancePurchasedModel model);
    }
}
