/*
 * Declares the pantry button. It raises Clicked and exposes a FlyToPlaceholder node.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Chef.Common;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    internal interface IChefPantryButtonComponent
    {
        event Action Clicked;
        
        ContainerNode FlyToPlaceholder { get; }

        /// <summary>
        /// Adding and removing both take an IChefTooltipView; IPantryPassBenefitTooltip is one such
        /// view.
        /// </summary>
        void AddTooltip(IChefTooltipView tooltip);
        void RemoveTooltip(IChefTooltipView tooltip);
        
        /// <summary>
        /// The checkout animation is awaitable, while ToggleIndication is synchronous.
        /// </summary>
        Task AnimatePantryPassCheckoutAsync();
        void ToggleIndication(bool show);
        /// <summary>
        /// The trade-offer tooltip wait takes a CancellationToken, unlike the checkout animation.
        /// </summary>
        Task ShowTradeOfferTooltipAsync(System.Threading.CancellationToken token);
    }
}
