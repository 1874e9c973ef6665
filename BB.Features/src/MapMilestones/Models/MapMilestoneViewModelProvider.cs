/*
 * Supplies milestone view models, either computed from the milestone facade's current info or,
 * while a milestone is locked, a snapshot frozen at Lock time. Lock and Release change the frozen
 * set and call the dispatcher's UpdateMilestone for that id.
 */
using System.Collections.Generic;
using BB.Features.Views;

namespace BB.Features.MapMilestones.Models
{
    public class MapMilestoneViewModelProvider : IMapMilestoneViewModelProvider
    {
        private readonly IMapMilestonesDataFacade _dataFacade;
        private readonly IMapMilestoneEventDispatcher _dispatcher;
        /// <summary>
        /// Frozen view models by milestone id; TryGet returns these ahead of live data.
        /// </summary>
        private readonly Dictionary<int, MapMilestoneViewModel> _lockedViewModels;

        public MapMilestoneViewModelProvider(IMapMilestonesDataFacade dataFacade,
            IMapMilestoneEventDispatcher dispatcher)
        {
            _dataFacade = dataFacade;
            _dispatcher = dispatcher;
            _lockedViewModels = new Dictionary<int, MapMilestoneViewModel>();
        }

        public bool TryGet(int milestoneId, out MapMilestoneViewModel mapMilestoneViewModel)
        {
            if (_lockedViewModels.TryGetValue(milestoneId, out var pair))
            {
                mapMilestoneViewModel = pair;
                return true;
            }

            if (_dataFacade.TryGetMilestoneFacade(milestoneId, out var milestoneFacade))
            {
                var info = milestoneFacade.GetInfo();
                // Completed milestones use the full-progress view model. Other milestones scale up
                // when the active objective reward can be collected, and shake otherwise.
                if (info.IsCompleted)
                {
                    mapMilestoneViewModel = new MapMilestoneViewModel(info.MaxProgress);
                }
                else
                {
                    var appearanceEffect = info.CanCollectObjectiveReward
                        ? AppearanceEffect.ScaleUp
                        : AppearanceEffect.Shake;
                    mapMilestoneViewModel = new MapMilestoneViewModel(info.State, info.ObjectiveType,
                        appearanceEffect, info.CurrentProgress, info.MaxProgress);
                }

                return true;
            }

            mapMilestoneViewModel = null;
            return false;
        }

        public void Lock(int milestoneId)
        {
            // Locking twice keeps the first snapshot and sends no second update; unknown ids are
            // ignored.
            if (_lockedViewModels.ContainsKey(milestoneId))
            {
                return;
            }

            if (!TryGet(milestoneId, out var value))
            {
                return;
            }

            _lockedViewModels[milestoneId] = value;
            _dispatcher.UpdateMilestone(milestoneId);
        }

        public void Release(int milestoneId)
        {
            // Releasing an id that is not locked does nothing and sends no update.
            if (!_lockedViewModels.ContainsKey(milestoneId))
            {
                return;
            }

            _lockedViewModels.Remove(milestoneId);
            _dispatcher.UpdateMilestone(milestoneId);
        }
    }
}
