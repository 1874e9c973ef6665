/*
 * Shows the popup for a locked milestone. OnStart creates the popup from the facade's info, titles
 * it, wires the active city entries and fills it with grand reward rows. It then awaits the popup
 * and completes with Unit.Nothing. A city click bubbles a postcard event and closes the popup, and
 * OnStop detaches those click handlers. One reward view is built per reward model from the data
 * facade, and the views are split into one or two rows by count.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Commands;
using BB.Controllers;
using BB.Features.Events;
using BB.Features.MapMilestones.Popups;
using BB.Features.MapMilestones.Views;
using BB.UI.ShowingBehavior;
using Monosyne;
using Monosyne.Components;
using static BB.MonosyneExt.TypeExtensions;

namespace BB.Features.MapMilestones.Controllers
{
    public class MapMilestoneLockedController : ControllerWithResultBase
    {
        private readonly IMapMilestoneFacade _mapMilestoneFacade;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IMapMilestoneViewsFactory _viewsFactory;
        private readonly IMapMilestonesDataFacade _dataFacade;
        /// <summary>
        /// Null until creation succeeds, and stays null if OnStart is cancelled.
        /// </summary>
        private IMapMilestoneLockedPopup _popup;

        public MapMilestoneLockedController(
            IMapMilestoneFacade mapMilestoneFacade,
            IShowPopupCommand showPopupCommand,
            IMapMilestoneViewsFactory viewsFactory,
            IMapMilestonesDataFacade dataFacade
            )
        {
            _mapMilestoneFacade = mapMilestoneFacade;
            _showPopupCommand = showPopupCommand;
            _viewsFactory = viewsFactory;
            _dataFacade = dataFacade;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var stopToken = StopToken;
            var info = _mapMilestoneFacade.GetInfo();
            var popupResult = await _viewsFactory.CreateLockedPopupAsync(info, stopToken);
            // On cancellation the controller is cancelled and no handlers are attached, so the
            // null check in OnStop skips removal.
            if (popupResult.IsCancelled)
            {
                Cancel();
                return;
            }

            _popup = popupResult.Result;
            _popup.Title = info.MilestoneName;

            foreach (var cityStar in _popup.CityStarsProgressViewComponent.DataModel.GetMilestoneActiveCityViewModels())
            {
                cityStar.OpenCityClicked += OnOpenCityClicked;
            }

            var rewards = CreateGrandRewardRowsViews();
            _popup.SetRewards(rewards);

            await _showPopupCommand.ShowPopupAsync<Unit>(_popup, ViewContext, stopToken,
                ShowingBehaviors.DefaultNoTapOutside);
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            if (_popup != null)
            {
                foreach (var cityStar in _popup.CityStarsProgressViewComponent.DataModel.GetMilestoneActiveCityViewModels())
                {
                    cityStar.OpenCityClicked -= OnOpenCityClicked;
                }
            }
        }

        protected override void OnDispose()
        {
            _popup.DisposeIfNotNull();
        }

        private void OnOpenCityClicked(int cityId)
        {
            DispatchBubblingEvent(new ShowCityPostcardEvent(cityId));
            _popup.DoClose(Unit.Nothing);
        }
        
        /// <summary>
        /// Fewer than four rewards fill one row, exactly four split 2 and 2, and more than four put
        /// three in the first row and the rest in the second. For example, 5 rewards give rows of 3
        /// and 2, 7 give 3 and 4, and zero rewards still give one empty row.
        /// </summary>
        private IReadOnlyList<IMapMilestoneGrandPrizeLineView> CreateGrandRewardRowsViews()
        {
            var rewardViews = CreateRewardViews();
            // A capacity of two matches the most rows this method adds.
            var result = new List<IMapMilestoneGrandPrizeLineView>(2);
            if (rewardViews.Count < 4)
            {
                var lineView = _viewsFactory.CreateGrandPrizeLineView();
                lineView.SetRewards(rewardViews);
                result.Add(lineView);
            }
            else
            {
                var lineView1 = _viewsFactory.CreateGrandPrizeLineView();
                var lineView2 = _viewsFactory.CreateGrandPrizeLineView();
                if (rewardViews.Count == 4)
                {
                    lineView1.SetRewards(rewardViews.Take(2));
                    lineView2.SetRewards(rewardViews.Skip(2));
                }
                else
                {
                    lineView1.SetRewards(rewardViews.Take(3));
                    lineView2.SetRewards(rewardViews.Skip(3));
                }
        
                result.Add(lineView1);
                result.Add(lineView2);
            }
        
            return result;
        }
        
        /// <summary>
        /// Builds one view per reward model enumerated from the facade's grand rewards, in
        /// enumeration order, which sets the order of the rows above.
        /// </summary>
        private IReadOnlyList<IMapMilestoneGrandRewardView> CreateRewardViews()
        {
            var result = new List<IMapMilestoneGrandRewardView>();
            var rewards = _mapMilestoneFacade.GetGrandRewards();
        
            foreach (var rewardModel in _dataFacade.EnumerateRewards(rewards))
            {
                var rewardView = _viewsFactory.CreateGrandRewardView(rewardModel);
                result.Add(rewardView);
            }
        
            return result;
        }
    }
}
