/*
 * Controls an offer's rewards dropdown. It reports its MarketOffersDropdownState, its reward
 * entries and a target node for the replacing-offer tooltip.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Market.Common.Models.Behaviors;
using Monosyne.Scene.V3;

namespace BB.Features.Market.Common.Resources.Views.Components
{
    internal interface IMarketOffersDropdownComponent
    {
        MarketOffersDropdownState State { get; }
        IReadOnlyList<IMarketOfferRewardComponent> RewardComponents { get; }
        ContainerNode ReplacingTooltipTarget { get; }
        
        /// <summary>
        /// Sets the dropdown up closed for the given number of shown offers. Of the transitions,
        /// only opening is awaited.
        /// </summary>
        void SetupClosed(int shownOffersCount);
        Task OpenAsync();
        void Lock();
        void Close();
        void MoveDown();
    }
}
