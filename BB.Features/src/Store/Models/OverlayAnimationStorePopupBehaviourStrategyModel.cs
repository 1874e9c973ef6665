/*
 * Popup behaviour strategy that carries an overlay animation asset and an integer per store tab.
 * StoreViewConfigModelConverter builds it for the looped and restartable overlay animation types.
 */
using System.Collections.Generic;
using BB.Features.Store.MainPopup.BehaviourStrategies;

namespace BB.Features.Store.Models
{
    public class OverlayAnimationStorePopupBehaviourStrategyModel : StorePopupBehaviourStrategyModel
    {
        public OverlayAnimationStorePopupBehaviourStrategyModel(
            StorePopupBehaviourStrategyType type,
            string asset,
            IReadOnlyDictionary<StoreTab, int> data) : base(type)
        {
            Asset = asset;
            Data = data;
        }

        /// <summary>
        /// Built from the DTO's counts_per_tab, with each key cast to StoreTab.
        /// </summary>
        public readonly IReadOnlyDictionary<StoreTab, int> Data;
        
        public readonly string Asset;
    }
}
