/*
 * Converts the optional view config DTO into a StoreViewConfigModel. It starts from the Standard
 * strategy and the base template skin and replaces each only when the matching DTO section is
 * present. The numeric strategy type selects the model class: the two overlay animation types and
 * the Blitzy birthday type get an asset and per-tab counts, Standard stays plain, and an unknown
 * type is logged and keeps the default. A null DTO yields both defaults.
 */
using System.Linq;
using BB.Features.Store.Common;
using BB.Features.Store.Communication.Dtos;
using BB.Features.Store.MainPopup.BehaviourStrategies;
using BB.Features.Store.PromoEvents.BlitzyBirthday.Models;
using BB.Logging;
using XLog;

namespace BB.Features.Store.Models
{
    public class StoreViewConfigModelConverter : IStoreViewConfigModelConverter
    {
        public StoreViewConfigModel Convert(StoreViewConfigDto dto)
        {
            var storePopupBehaviourStrategyModel = new StorePopupBehaviourStrategyModel(StorePopupBehaviourStrategyType.Standard);
            var storeSkinModel = new StoreSkinModel(StoreSkinModel.BaseTemplate);

            if (dto != null)
            {
                if (dto.behaviour_strategy != null)
                {
                    var strategyDto = dto.behaviour_strategy;
                    // Worked case: a DTO of type LoopedOverlayAnimation with counts_per_tab {1: 3}
                    // produces an overlay model whose Data maps (StoreTab)1 to 3.
                    switch ((StorePopupBehaviourStrategyType)strategyDto.type)
                    {
                        case StorePopupBehaviourStrategyType.LoopedOverlayAnimation:
                        case StorePopupBehaviourStrategyType.RestartableOverlayAnimation:
                            // The animated cases read the asset and counts from strategyDto.data,
                            // so these types expect data and counts_per_tab in the DTO.
                            storePopupBehaviourStrategyModel =
                                new OverlayAnimationStorePopupBehaviourStrategyModel(
                                    type: (StorePopupBehaviourStrategyType)strategyDto.type,
                                    asset: strategyDto.data.asset,
                                    data: strategyDto.data.counts_per_tab
                                        .ToDictionary(p => (StoreTab)p.Key, p => p.Value)
                                );

                            break;
                        
                        case StorePopupBehaviourStrategyType.BlitzyBirthdayAnimation:
                            storePopupBehaviourStrategyModel =
                                new BlitzyBirthdayAnimationStorePopupBehaviourStrategyModel(
                                    type: (StorePopupBehaviourStrategyType)strategyDto.type,
                                    asset: strategyDto.data.asset,
                                    data: strategyDto.data.counts_per_tab
                                        .ToDictionary(p => (StoreTab)p.Key, p => p.Value)
                                );

                            break;
                        
                        case StorePopupBehaviourStrategyType.Standard:
                            storePopupBehaviourStrategyModel = new StorePopupBehaviourStrategyModel(StorePopupBehaviourStrategyType.Standard);
                            break;
                        
                        default:
                            // An unknown type keeps the Standard model set before the switch, so
                            // the popup falls back instead of failing.
                            Log.Error(LogCategory.ClientServerContracts, $"Received invalid store view strategy. There isn't strategy for type {(StorePopupBehaviourStrategyType)strategyDto.type}. Default strategy will be shown.");
                            break;
                    }
                }

                // The skin is independent of the strategy. A DTO with only skin_source keeps the
                // Standard strategy but changes the skin.
                if (dto.skin_source != null)
                {
                    storeSkinModel = new StoreSkinModel(dto.skin_source.asset);
                }
            }

            return new StoreViewConfigModel(
                storePopupBehaviourStrategyModel, 
                storeSkinModel);
        }

        private static readonly Logger Log = StoreFeature.GetLogger(nameof(StoreViewConfigModelConverter));
    }
}
