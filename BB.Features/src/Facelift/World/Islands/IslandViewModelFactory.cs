/*
 * Builds island, city and milestone view models from live data. Island models come from the island
 * facade, lock, star and highlight flags from player progression, and milestone progress from the
 * milestone facade. Each call creates a new object that reflects the state at that moment.
 */
using BB.Features.Facelift.Model;
using BB.Features.Facelift.World.Islands.Common;
using BB.Features.Facelift.World.Islands.Milestones;
using BB.Features.Facelift.World.Islands.Milestones.Models;
using BB.Features.Facelift.World.Islands.Models;
using BB.Features.Facelift.World.Player;

namespace BB.Features.Facelift.World.Islands
{
    class IslandViewModelFactory : IIslandViewModelFactory
    {
        private readonly IIslandFacade _facade;
        private readonly IIslandMilestoneFacade _islandMilestoneFacade;
        private readonly IPlayerProgressionFacade _playerProgressionFacade;

        public IslandViewModelFactory(IIslandFacade facade,
                                      IPlayerProgressionFacade playerProgressionFacade,
                                      IIslandMilestoneFacade islandMilestoneFacade)
        {
            _facade = facade;
            _playerProgressionFacade = playerProgressionFacade;
            _islandMilestoneFacade = islandMilestoneFacade;
        }

        public IslandViewModel CreateIslandViewModel(int index)
        {
            var model = _facade.GetIsland(index);
            return CreateIslandViewModel(model);
        }

        /// <summary>
        /// IsLocked comes from the island's milestone state, and IsBridgeLowered comes from where
        /// the last unlocked city sits.
        /// </summary>
        public IslandViewModel CreateIslandViewModel(IslandModel model)
        {
            var isLocked = _playerProgressionFacade.IsIslandLocked(model.Index);
            return new IslandViewModel(model)
            {
                IsLocked = isLocked,
                IsBridgeLowered = _facade.IsBridgeLowered(model.Index),
            };
        }

        public IslandCityViewModel CreateCityViewModel(int cityId)
        {
            // Highlighted marks the last unlocked city, and UnlocksNextCity is true only if that
            // city is not the last in the sequence.
            return new IslandCityViewModel()
            {
                StarsAmount = _playerProgressionFacade.GetStarsAmount(cityId),
                Locked = _playerProgressionFacade.IsCityLocked(cityId),
                UnlocksNextCity = _playerProgressionFacade.WillUnlockNextCity(cityId),
                Highlighted = _playerProgressionFacade.IsLastUnlockedCity(cityId),
            };
        }

        public bool TryCreateMilestoneViewModel(int milestoneId, out IslandMilestoneViewModel viewModel)
        {
            // Returns false with a null view model when the milestone has no session or static
            // data.
            if(!_islandMilestoneFacade.TryGetViewModel(milestoneId, out var source))
            {
                viewModel = null;
                return false;
            }

            // Copies each field into a fresh instance. A completed milestone leaves the progress
            // fields at whatever the source held, which are the defaults when only Completed was
            // set.
            viewModel = new IslandMilestoneViewModel();
            viewModel.Completed = source.Completed;
            viewModel.Objective = source.Objective;
            viewModel.ReadyToCollect = source.ReadyToCollect;
            viewModel.MinProgress = source.MinProgress;
            viewModel.CurrentProgress = source.CurrentProgress;
            viewModel.MaxProgress = source.MaxProgress;
            return true;
        }
    }
}
