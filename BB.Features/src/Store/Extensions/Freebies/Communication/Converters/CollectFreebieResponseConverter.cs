/*
 * Turns a freebie collect response DTO into a CollectFreebieBaseModel. The tile action is chosen
 * from the collectActionType string. "hideTile" yields a HideTileActionModel, and "showTimer"
 * yields a ShowTimerTileActionModel whose time is adjusted against ServerTime.Now. Any other value
 * is logged as a client-server contract error, and the method returns false with a null model.
 * Both successful paths convert only the first reward and copy the VIP animation flag.
 */
using System.Linq;
using BB.Features.Rewards.Converters;
using BB.Features.Store.Common;
using BB.Features.Store.Extensions.Freebies.Communication.Dtos;
using BB.Features.Store.Extensions.Freebies.Communication.Models;
using BB.Logging;
using BB.MonosyneExt;
using XLog;

namespace BB.Features.Store.Extensions.Freebies.Communication.Converters
{
    internal class CollectFreebieResponseConverter : ICollectFreebieResponseConverter
    {
        private static readonly Logger Log = StoreFeature.GetLogger(nameof(CollectFreebieResponseConverter));
        
        private readonly IRewardConverter _rewardConverter;

        public CollectFreebieResponseConverter(IRewardConverter rewardConverter)
        {
            _rewardConverter = rewardConverter;
        }

        /// <summary>
        /// Callers must check the return value, because freebieModel is null on false. Matching is
        /// exact and case-sensitive, so "HideTile" falls through to the default branch.
        /// </summary>
        public bool TryConvert(CollectFreebieResponseDto dto, out CollectFreebieBaseModel freebieModel)
        {
            switch (dto.collectActionType)
            {
                case "hideTile":
                    freebieModel = ConvertToModelWithTileHidingAction(dto);
                    return true;
                
                case "showTimer":
                    freebieModel = ConvertToFreebieModelWithShowTimerAction(dto);
                    return true;
                
                default:
                    Log.Error(LogCategory.ClientServerContracts,
                        $"Received unsupported type for action on Freebies collect. Details: collectActionType = '{dto.collectActionType}'.");
                    freebieModel = null;
                    return false;
            }
        }
        
        /// <summary>
        /// Only rewards.First() is used, so any further rewards are dropped. An empty array makes
        /// First throw InvalidOperationException.
        /// </summary>
        private CollectFreebieBaseModel ConvertToModelWithTileHidingAction(CollectFreebieResponseDto dto)
        {
            return new CollectFreebieBaseModel(
                _rewardConverter.Convert(dto.rewards.First()), 
                new HideTileActionModel(),
                dto.enableVipAnimation);
        }

        private CollectFreebieBaseModel ConvertToFreebieModelWithShowTimerAction(CollectFreebieResponseDto dto)
        {
            var rewardModel = _rewardConverter.Convert(dto.rewards.First());
            // This path needs showTimerAction in the response. Its raw nextCollectTime number
            // becomes a DateTime through ToServerAdjustedDateTime, relative to the current
            // ServerTime.Now.
            var dateTimeAdjusted = dto.showTimerAction.nextCollectTime.ToServerAdjustedDateTime(ServerTime.Now);
            return new CollectFreebieBaseModel(rewardModel, new ShowTimerTileActionModel(dateTimeAdjusted), dto.enableVipAnimation);
        }
    }
}
