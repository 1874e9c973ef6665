/*
 * Decides when the special dish stamp card popup opens and with which parameters, then opens it as
 * a child controller. Between OnStart and OnStop it listens for kitchen opening, page readiness
 * and explicit requests. It also lends the cooking flow a callback that opens the popup in
 * milestone-completion or cooking mode. Every path goes through OpenPopupInternalAsync, which does
 * nothing when the session has no stamp card.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.DisplayingRewardsRepository;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.SpecialDishStampCard
{
    internal class ChefSpecialDishStampCardController : ControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly ChefSession _chefSession;
        private readonly IChefNavigationHolder _chefNavigationHolder;
        private readonly IChefCookingFlowDataHolder _cookingFlowDataHolder;
        private readonly IRewardsManager _rewardsManager;
        private readonly IChefDisplayingRewardsRepository _displayingRewardsRepository;

        public ChefSpecialDishStampCardController(ICreateControllerCommand createControllerCommand, ChefEventAggregator eventAggregator,
            ChefSession chefSession, IChefNavigationHolder chefNavigationHolder, IChefCookingFlowDataHolder cookingFlowDataHolder,
            IRewardsManager rewardsManager, IChefDisplayingRewardsRepository displayingRewardsRepository)
        {
            _createControllerCommand = createControllerCommand;
            _eventAggregator = eventAggregator;
            _chefSession = chefSession;
            _chefNavigationHolder = chefNavigationHolder;
            _cookingFlowDataHolder = cookingFlowDataHolder;
            _rewardsManager = rewardsManager;
            _displayingRewardsRepository = displayingRewardsRepository;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _eventAggregator.KitchenOpened.Subscribe(OnKitchenOpened);
            _eventAggregator.PageReady.SubscribeWithReplay(OnPageReady);
            _eventAggregator.SpecialDishStampCardPopupRequested.Subscribe(OnSpecialDishStampCardPopupRequested);

            // The cooking flow calls this delegate to show the popup and gets a Task back. OnStop
            // sets it back to null, so a stopped controller is no longer reachable through it.
            _cookingFlowDataHolder.OpenSpecialDishStampCardPopup = OpenSpecialDishStampCardPopupForCookingAsync;
        }

        protected override void OnStop()
        {
            _eventAggregator.KitchenOpened.Unsubscribe(OnKitchenOpened);
            _eventAggregator.PageReady.Unsubscribe(OnPageReady);
            _eventAggregator.SpecialDishStampCardPopupRequested.Unsubscribe(OnSpecialDishStampCardPopupRequested);

            _cookingFlowDataHolder.OpenSpecialDishStampCardPopup = null;
        }

        protected override void OnDispose()
        {
        }

        private void OnPageReady(ChefPage page)
        {
            // Reacts only when the Main page becomes ready while the navigation holder still
            // reports Kitchen as current and this is the first navigation. Other page-ready events
            // are ignored.
            if (page == ChefPage.Main && _chefNavigationHolder.CurrentPage == ChefPage.Kitchen && _chefNavigationHolder.IsFirstNavigation)
            {
                OpenStampCardPopupForNotCookedSpecialDish();
            }
        }

        private void OnKitchenOpened()
        {
            OpenStampCardPopupForNotCookedSpecialDish();
        }

        private void OnSpecialDishStampCardPopupRequested()
        {
            // Explicit requests open the default popup whatever the current dish is, and the
            // returned task is discarded.
            OpenPopupInternalAsync(ChefSpecialDishStampCardPopupController.Parameters.Default);
        }

        private Task OpenSpecialDishStampCardPopupForCookingAsync()
        {
            // Both arrays are materialized up front. The displaying rewards go along with the
            // milestone even when that array is empty.
            var specialDishMilestoneCompletedRewards = _rewardsManager.List(RewardEvent.ChefSpecialDishMilestoneCompleted).ToArray();
            var specialDishMilestoneCompletedDisplayingRewards = _displayingRewardsRepository.Get(RewardEvent.ChefSpecialDishMilestoneCompleted).ToArray();

            // Pending milestone rewards take priority over cooking mode. If rewards exist but the
            // session has no last completed milestone, nothing opens at all, even when the current
            // dish is a special dish.
            if (specialDishMilestoneCompletedRewards.Any())
            {
                var completedMilestone = _chefSession.SpecialDishStampCard.Milestones.LastCompletedMilestone;
                if (completedMilestone == null)
                    return Task.CompletedTask;

                var specialDishMilestoneCompletionInfo = new ChefSpecialDishMilestoneCompletionInfo(completedMilestone,
                    specialDishMilestoneCompletedRewards, specialDishMilestoneCompletedDisplayingRewards);
                var parameters = new ChefSpecialDishStampCardPopupController.Parameters(ChefSpecialDishStampCardPopupMode.MilestoneCompletion,
                    specialDishMilestoneCompletionInfo);
                return OpenPopupInternalAsync(parameters);
            }

            // Cooking mode shows only when the current dish is a special dish with Amount exactly
            // 1. With Amount 2, or with any non-special dish, the task completes without a popup.
            if (_chefSession.CurrentDish is SpecialDishModel && _chefSession.CurrentDish.Amount == 1)
            {
                var parameters = new ChefSpecialDishStampCardPopupController.Parameters(ChefSpecialDishStampCardPopupMode.Cooking);
                return OpenPopupInternalAsync(parameters);
            }

            return Task.CompletedTask;
        }

        private void OpenStampCardPopupForNotCookedSpecialDish()
        {
            // Shows the default popup only while the current special dish has not been cooked yet.
            // Once it is cooked, kitchen opening and the first Main page readiness open nothing.
            if (_chefSession.CurrentDish is SpecialDishModel specialDish && !specialDish.WasCooked)
                OpenPopupInternalAsync(ChefSpecialDishStampCardPopupController.Parameters.Default);
        }

        private Task OpenPopupInternalAsync(ChefSpecialDishStampCardPopupController.Parameters parameters)
        {
            // Guard shared by all paths: without a stamp card in the session, no popup controller
            // is created.
            if (_chefSession.SpecialDishStampCard == null)
                return Task.CompletedTask;

            // The popup controller is added under this controller in a child view context and
            // receives StopToken, so stopping this controller signals cancellation to its
            // creation.
            return ViewContext.ExecuteInChildAsync(viewContext =>
                _createControllerCommand.CreateAndAddControllerAsync<ChefSpecialDishStampCardPopupController,
                    ChefSpecialDishStampCardPopupController.Parameters, Unit>(this, parameters, viewContext: viewContext,
                    cancellationToken: StopToken));
        }
    }
}
