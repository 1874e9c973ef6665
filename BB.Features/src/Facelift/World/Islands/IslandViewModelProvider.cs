/*
 * Serves view models per island index, city id and milestone id, and can freeze them. While an
 * entry is locked, Get returns the stored snapshot. Otherwise Get builds a new one from the
 * factory each time without storing it. Locking an entry that is already locked keeps the first
 * snapshot, and Unlock or UnlockAll drop snapshots so later reads reflect live state again.
 */
using System.Collections.Generic;
using BB.Features.Facelift.Model;
using BB.Features.Facelift.World.Islands.Milestones.Models;

namespace BB.Features.Facelift.World.Islands
{
    class IslandViewModelProvider : IIslandViewModelProvider
    {
        private readonly IIslandViewModelFactory _factory;
        /// <summary>
        /// Holds only locked snapshots, not a general cache.
        /// </summary>
        private readonly Dictionary<int, IslandCityViewModel> _cityViewModels;
        private readonly Dictionary<int, IslandViewModel> _islandViewsModels;
        private readonly Dictionary<int, IslandMilestoneViewModel> _milestonesViewModels;

        public IslandViewModelProvider(IIslandViewModelFactory factory)
        {
            _factory = factory;
            _cityViewModels = new Dictionary<int, IslandCityViewModel>();
            _islandViewsModels = new Dictionary<int, IslandViewModel>();
            _milestonesViewModels = new Dictionary<int, IslandMilestoneViewModel>();
        }

        public IslandViewModel GetIslandViewModel(int index)
        {
            if(!_islandViewsModels.TryGetValue(index, out var viewModel))
            {
                viewModel = _factory.CreateIslandViewModel(index);
            }

            return viewModel;
        }

        public IslandCityViewModel GetCityViewModel(int cityId)
        {
            if(!_cityViewModels.TryGetValue(cityId, out var viewModel))
            {
                viewModel = _factory.CreateCityViewModel(cityId);
            }

            return viewModel;
        }

        public void LockCityViewModel(int cityId)
        {
            if(_cityViewModels.ContainsKey(cityId))
                return;
            
            _cityViewModels[cityId] = _factory.CreateCityViewModel(cityId);
        }

        public void UnlockCityViewModel(int cityId)
        {
            _cityViewModels.Remove(cityId);
        }

        public IslandMilestoneViewModel GetMilestoneViewModel(int milestoneId)
        {
            // A stored snapshot is returned as is. Otherwise the factory result is returned, which
            // is null when the milestone has no data.
            if(!_milestonesViewModels.TryGetValue(milestoneId, out var viewModel) 
               && _factory.TryCreateMilestoneViewModel(milestoneId, out viewModel))
            {
                return viewModel;
            }

            return viewModel;
        }

        public void LockIslandViewModel(int index)
        {
            if(_islandViewsModels.ContainsKey(index))
                return;
            
            _islandViewsModels[index] = _factory.CreateIslandViewModel(index);
        }

        public void LockMilestoneViewModel(int milestoneId)
        {
            // Nothing is stored when the factory cannot build the milestone, so a later Get tries
            // the factory again.
            if(!_milestonesViewModels.ContainsKey(milestoneId) 
               && _factory.TryCreateMilestoneViewModel(milestoneId, out var viewModel))
            {
                _milestonesViewModels[milestoneId] = viewModel;
            }
        }

        public void UnlockIslandViewModel(int index)
        {
            _islandViewsModels.Remove(index);
        }

        /// <summary>
        /// Drops every city, island and milestone snapshot at once.
        /// </summary>
        public void UnlockAll()
        {
            _cityViewModels.Clear();
            _islandViewsModels.Clear();
            _milestonesViewModels.Clear();
        }
    }
}
