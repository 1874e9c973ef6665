/*
 * Reward filter for room tickets that rejects any ticket whose city the preview facade says cannot
 * be launched.
 */
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Core.Events;
using XLog;

namespace BB.Features.CityPreview
{
    internal class CanShowRoomTicketByPreviewRewardFilter : RewardFilterBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CanShowRoomTicketByPreviewRewardFilter));
        private readonly ICityPreviewFacade _cityPreviewFacade;

        public CanShowRoomTicketByPreviewRewardFilter(ICityPreviewFacade cityPreviewFacade) =>
            _cityPreviewFacade = cityPreviewFacade;

        /// <summary>
        /// Reports true only for RoomTicket rewards.
        /// </summary>
        protected override bool CanMatch(Communication.Rewards.Dto.RewardDto dto) =>
            dto.type_id == RewardType.RoomTicket;

        protected override bool MatchInternal(Communication.Rewards.Dto.RewardDto dto)
        {
            // item_id carries the city id; a ticket without one is rejected with a warning, while
            // a city refused by the preview policy is rejected with an info log.
            if (dto.item_id.HasValue)
            {
                if (_cityPreviewFacade.CanLaunch(dto.item_id.Value))
                {
                    return true;
                }

                Log.Info($"City id = {dto.item_id.Value} can not be launced by preview policy");
                return false;
            }

            Log.Warn("Reward does not have correct city id");
            return false;
        }
    }
}
