/*
 * Shows an in-game notification when a frame, dauber or smilie reward is collected. Frames and
 * daubers are looked up by item id in static data so that their display name can be passed to the
 * notification. A missing entry logs a warning and shows nothing. Smilies are shown without a
 * name, and any other reward type is ignored without a log.
 */
namespace BB.Features.Rewards
{
    using Communication.StaticData;
    using InGameNotifications;
    using Models.Rewards;

    internal class ShowRewardCollectedNotificationCommand : IShowRewardCollectedNotificationCommand
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(ShowRewardCollectedNotificationCommand));

        private readonly IInGameNotificationsFacade _inGameNotificationsFacade;
        private readonly IStaticDataRepository _staticDataRepository;

        public ShowRewardCollectedNotificationCommand(
            IInGameNotificationsFacade inGameNotificationsFacade,
            IStaticDataRepository staticDataRepository)
        {
            _inGameNotificationsFacade = inGameNotificationsFacade;
            _staticDataRepository = staticDataRepository;
        }

        /// <summary>
        /// Dispatches on reward.Type; only the three listed types reach the notification facade.
        /// </summary>
        public void Execute(RewardModel reward)
        {
            switch (reward.Type)
            {
                case RewardType.Frame:
                    // For example, a frame reward whose ItemId is not a key in the Frame table
                    // logs a warning for a missing frame instead of notifying.
                    if (_staticDataRepository.Frame.TryGetValue(reward.ItemId, out Communication.StaticData.Dto.FrameDto frameDto))
                    {
                        _inGameNotificationsFacade.ShowRewardCollectedNotification(reward.Type, frameDto.name);
                    }
                    else
                    {
                        LogWarning("frame", reward);
                    }
                    break;

                case RewardType.Dauber:
                    // Same lookup as for frames, against the Dauber table.
                    if (_staticDataRepository.Dauber.TryGetValue(reward.ItemId, out Communication.StaticData.Dto.DauberDto dauberDto))
                    {
                        _inGameNotificationsFacade.ShowRewardCollectedNotification(reward.Type, dauberDto.name);
                    }
                    else
                    {
                        LogWarning("dauber", reward);
                    }
                    break;

                case RewardType.Smilie:
                    // Smilies need no static-data entry, so a null name is passed.
                    _inGameNotificationsFacade.ShowRewardCollectedNotification(reward.Type, null);
                    break;
            }
        }

        /// <summary>
        /// Builds the warning from the item kind, the missing id and the reward's string form so
        /// the source reward can be traced.
        /// </summary>
        private static void LogWarning(string itemType, RewardModel reward)
        {
            Log.Warn($"Trying to retrieve not existing {itemType} {reward.ItemId} from Static Data. Source reward: {reward}");
        }
    }
}
