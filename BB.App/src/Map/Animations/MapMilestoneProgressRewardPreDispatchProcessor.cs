/*
 * Pre-dispatch processor for map milestone unlock rewards. When the map scene is open or the
 * current scene is bingo, it locks the view model of every milestone the data facade still reports
 * as locked, before the reward is dispatched.
 */
using BB.Features.MapMilestones;
using BB.Features.MapMilestones.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Utils;
using BB.Utils;

namespace BB.App.Map.Animations
{
    public class MapMilestoneProgressRewardPreDispatchProcessor : IRewardPreDispatchProcessor
    {
        private readonly ISceneHolder _holder;
        private readonly IMapMilestonesDataFacade _dataFacade;
        private readonly IMapMilestoneViewModelProvider _viewModelProvider;
        
        public MapMilestoneProgressRewardPreDispatchProcessor(
            ISceneHolder holder, 
            IMapMilestonesDataFacade dataFacade,
            IMapMilestoneViewModelProvider viewModelProvider
        )
        {
            _holder = holder;
            _dataFacade = dataFacade;
            _viewModelProvider = viewModelProvider;
        }

        public bool ShouldIntercept(RewardModel reward)
        {
            return (_holder.CheckIfOpened(FeatureSceneType.Map) || _holder.Scene == SceneType.Bingo) &&
                   reward.Type.In(RewardType.MapMilestoneUnlocked);
        }

        public void Intercept(RewardModel reward)
        {
            // Each id is locked separately, and an empty list locks nothing.
            foreach (int lockedMilestoneId in _dataFacade.GetLockedMilestoneIds())
            {
                _viewModelProvider.Lock(lockedMilestoneId);
            }
        }
    }
}
