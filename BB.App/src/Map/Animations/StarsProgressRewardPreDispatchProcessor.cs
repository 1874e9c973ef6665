/*
 * Pre-dispatch processor for star and room ticket rewards, active while the map scene is open or
 * the current scene is bingo or challenge. A stars reward locks the label of the last unlocked
 * bingo city through the map label locker. A room ticket reward snapshots the locked state of the
 * city named by the reward's item id. The snapshots are kept by the locked labels manager for
 * later reading.
 */
using BB.Features.Communication;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Stars.Models;
using BB.Features.Utils;
using BB.Utils;
using XLog;

namespace BB.App.Map.Animations
{
    public class StarsProgressRewardPreDispatchProcessor : IRewardPreDispatchProcessor
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(StarsProgressRewardPreDispatchProcessor));
        private static readonly RewardType[] UnlockingRewards =
        {
            RewardType.Stars, 
            RewardType.RoomTicket
        };
        private readonly ILockedLabelsManager _lockedLabelsManager;
        private readonly IMapLabelLocker _mapLabelLocker;
        private readonly ISceneHolder _holder;
        private readonly GameSession _gameSession;
        
        public StarsProgressRewardPreDispatchProcessor(
            ISceneHolder holder,
            ILockedLabelsManager lockedLabelsManager,
            IMapLabelLocker mapLabelLocker,
            GameSession gameSession
        )
        {
            _holder = holder;
            _mapLabelLocker = mapLabelLocker;
            _gameSession = gameSession;
            _lockedLabelsManager = lockedLabelsManager;
        }

        public bool ShouldIntercept(RewardModel reward)
        {
            return (_holder.CheckIfOpened(FeatureSceneType.Map) || _holder.Scene == SceneType.Bingo || _holder.Scene == SceneType.Challenge) && reward.Type.In(UnlockingRewards);
        }

        public void Intercept(RewardModel reward)
        {
            switch (reward.Type)
            {
                case RewardType.Stars:
                    ProcessStarsReward(reward);
                    break;
                case RewardType.RoomTicket:
                    // For room tickets, the reward's ItemId is used as the city id.
                    ProcessRoomTicketReward(reward.ItemId);
                    break;
            }
        }

        private void ProcessStarsReward(RewardModel rewardModel)
        {
            // Only a stars reward that arrives while no label is locked takes a snapshot. Later
            // rewards keep the earlier city and values until UnlockLabel is called.
            if (!_mapLabelLocker.IsLabelLocked)
            {
                // The city comes from the session, not from the reward.
                int lastUnlockedBingoCityId = _gameSession.GameInfo.LastUnlockedBingoCityId;

                Log.Info(string.Format("ProcessStarsReward. Execute for cityId:[{0}], while reward is {1}", lastUnlockedBingoCityId, rewardModel.ToString()));
                _mapLabelLocker.LockLabel(lastUnlockedBingoCityId);
            }
        }

        private void ProcessRoomTicketReward(int cityId)
        {
            _lockedLabelsManager.LockLabelData<CityLockedData>(cityId);
        }
    }
}
