/*
 * Applies view models from the provider to an island view. A locked island hides the milestone,
 * shows clouds, disables every city control and raises the bridge so it cannot be clicked. An
 * unlocked island sets the bridge to lowered or raised-clickable, hides the clouds, sets up each
 * city up to the island's capacity, and shows and fills the milestone. Each city gets its star
 * count in every case, and its lock, unlock key and highlight states when unlocked. SetupMilestone
 * shows either completion or the objective with progress.
 */
using BB.Features.Facelift.Model;
using BB.Features.Facelift.World.Islands;
using BB.Features.Facelift.World.Islands.Models;

namespace BB.App.Facelift.World.Islands.Views
{
    internal class IslandViewConfigurator : IIslandViewConfigurator
    {
        private readonly IIslandViewModelProvider _provider;

        public IslandViewConfigurator(IIslandViewModelProvider provider)
        {
            _provider = provider;
        }

        public void Configure(IIslandView view, IslandModel model)
        {
            var viewModel = _provider.GetIslandViewModel(model.Index);
            var bridge = view.Bridge;

            if (viewModel.IsLocked)
            {
                view.SetMilestoneVisibility(false);
                view.ShowClouds();

                // A locked island disables every city control in the view, not just Capacity of
                // them.
                foreach (var city in view.Cities)
                {
                    city.SetDisabled();
                }

                bridge.SetRaisedUnClickable();
            }
            else
            {
                if (viewModel.IsBridgeLowered)
                {
                    bridge.SetLowered();
                }
                else
                {
                    bridge.SetRaisedClickable();
                }
                
                view.HideClouds();

                // Precondition: both view.Cities and model.CityIds need at least Capacity entries,
                // because index i is read from both.
                for (var i = 0; i < model.Capacity; i++)
                {
                    var cityView = view.Cities[i];
                    var cityId = model.CityIds[i];
                    
                    SetupCity(cityView, cityId);
                }

                view.SetMilestoneVisibility(true);
                SetupMilestone(view.Milestone, viewModel.Model.MilestoneId);
            }
        }

        private void SetupCity(IIslandCityControl cityView, int cityId)
        {
            var viewModel = _provider.GetCityViewModel(cityId);
            // Stars are set before the lock check, so locked cities still show their star count.
            cityView.SetStarsAmount(viewModel.StarsAmount);

            if (viewModel.Locked)
            {
                cityView.SetLocked();
            }
            else
            {
                cityView.SetUnlocked();

                if (viewModel.UnlocksNextCity)
                {
                    cityView.ShowUnlockKey();
                }
                else
                {
                    cityView.HideUnlockKey();
                }

                if (viewModel.Highlighted)
                {
                    cityView.ShowHighlight();
                }
                else
                {
                    cityView.DisableHighlight();
                }
            }
        }

        /// <summary>
        /// Public, so a milestone view can be refreshed on its own with a milestone id.
        /// </summary>
        public void SetupMilestone(IIslandMilestoneView view, int milestoneId)
        {
            var viewModel = _provider.GetMilestoneViewModel(milestoneId);
            if (viewModel.Completed)
            {
                view.SetCompleted();
            }
            else
            {
                view.SetObjective(viewModel.Objective, viewModel.ReadyToCollect);
                // Progress is passed as minimum, current and maximum values, in that order.
                view.SetProgress(viewModel.MinProgress, viewModel.CurrentProgress, viewModel.MaxProgress);
            }
        }
    }
}
