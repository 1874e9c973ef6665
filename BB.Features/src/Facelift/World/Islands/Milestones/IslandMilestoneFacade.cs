/*
 * Builds an island milestone view model from a per-milestone map facade. The facade is created
 * through the injected factory only when both the session's milestone data and the static data
 * contain the id. For an unfinished milestone it places current progress between the required
 * progress of the previous objective and that of the current one.
 */
using System;
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.Facelift.World.Islands.Milestones.Models;
using BB.Features.MapMilestones;
using BB.Features.MapMilestones.Models;
using BB.Utils;

namespace BB.Features.Facelift.World.Islands.Milestones
{
    class IslandMilestoneFacade : IIslandMilestoneFacade
    {
        private readonly Func<int, IMapMilestoneFacade> _facadeFactory;
        private readonly GameSession _gameSession;
        private readonly IStaticDataRepository _staticDataRepository;
        
        public IslandMilestoneFacade(Func<int, IMapMilestoneFacade> facadeFactory, GameSession gameSession, IStaticDataRepository staticDataRepository)
        {
            _facadeFactory = facadeFactory;
            _gameSession = gameSession;
            _staticDataRepository = staticDataRepository;
        }

        public bool TryGetViewModel(int milestoneId, out IslandMilestoneViewModel viewModel)
        {
            if(!TryGetMilestoneFacade(milestoneId, out var milestoneFacade))
            {
                viewModel = null;
                return false;
            }

            // A completed milestone sets only Completed and leaves every other field at its
            // default.
            MapMilestoneProgressInfo info = milestoneFacade.GetInfo();
            viewModel = new IslandMilestoneViewModel();
            viewModel.Completed = info.IsCompleted;
            if(!viewModel.Completed)
            {
                IReadOnlyList<MapMilestoneObjectiveModel> milestones = milestoneFacade.GetOrderedObjectives();
                // Looks up the current objective type in the ordered objectives, expecting it to
                // be present.
                var index = milestones.IndexOf((o) => o.Type == info.ObjectiveType);
                var nextObjective = milestones[index]; 
                viewModel.ReadyToCollect = info.CanCollectObjectiveReward;
                viewModel.Objective = info.ObjectiveType;
                viewModel.MaxProgress = nextObjective.RequiredProgress;
                viewModel.CurrentProgress = info.CurrentProgress;
                // MinProgress is the previous objective's requirement, or the default 0 for the
                // first objective. With requirements 10, 25 and 50 and the second objective
                // current, MinProgress is 10 and MaxProgress is 25.
                if(index > 0)
                {
                    viewModel.MinProgress = milestones[--index].RequiredProgress;
                }
            }

            return true;
        }

        private bool IsMilestoneDataAvailable(int milestoneId)
        {
            // Both sources must know the milestone, otherwise no facade is created.
            return _gameSession.GameInfo.MapMilestonesData.ContainsKey(milestoneId) &&
                   _staticDataRepository.HasMilestone(milestoneId);
        }
        
        private bool TryGetMilestoneFacade(int milestoneId, out IMapMilestoneFacade facade)
        {
            if(IsMilestoneDataAvailable(milestoneId))
            {
                facade = _facadeFactory.Invoke(milestoneId);
                return true;
            }
            
            facade = null;
            return false;
        }
    }
}
