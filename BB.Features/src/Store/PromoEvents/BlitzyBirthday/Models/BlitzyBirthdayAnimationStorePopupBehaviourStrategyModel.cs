/*
 * Configuration model for the Blitzy Birthday popup strategy. It holds the per-tab showing counts
 * that the strategy copies and decrements, where -1 means the tab shows the animation every time.
 */
using System.Collections.Generic;
using BB.Features.Store.MainPopup.BehaviourStrategies;
using BB.Features.Store.Models;

namespace BB.Features.Store.PromoEvents.BlitzyBirthday.Models
{
    public class BlitzyBirthdayAnimationStorePopupBehaviourStrategyModel : StorePopupBehaviourStrategyModel
    {
        /// <summary>
        /// Maps each store tab to its number of showings. A tab that isn't listed never shows the
        /// animation.
        /// </summary>
        public readonly IReadOnlyDictionary<StoreTab, int> Data;
        public readonly string Asset;
    
        public BlitzyBirthdayAnimationStorePopupBehaviourStrategyModel(
            StorePopupBehaviourStrategyType type, 
            string asset, 
            IReadOnlyDictionary<StoreTab, int> data)  : base(type)
        {
            Asset = asset;
            Data = data;
        }
    }
}
