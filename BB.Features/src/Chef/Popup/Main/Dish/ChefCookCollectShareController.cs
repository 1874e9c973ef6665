/*
 * Drives the collect-and-share step of cooking a dish. When the event aggregator requests a
 * cooking flow for an uncooked dish, it picks a brag feed post from the rewards list, resets the
 * component and enables collection. A click logs analytics, disables the button and shares the
 * post if asked. It then completes a task source that the cooking flow awaits through the delegate
 * placed on the data holder at initialization. Subscriptions last from OnStart to OnStop, and the
 * delegate is cleared on dispose.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal class ChefCookCollectShareController : ControllerBase
    {
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly Func<AbstractNode, IChefCookCollectShareComponent> _componentFactory;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;
        private readonly IChefCookCollectShareTutorialViewInformer _viewInformer;
        private readonly IChefCookingFlowDataHolder _cookingFlowDataHolder;
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly IRewardsManager _rewardsManager;
        private readonly ChefEventAggregator _eventAggregator;

        private IChefCookCollectShareComponent _component;
        private FeedpostModel _feedpostModel;
        private int _dishId;
        /// <summary>
        /// Signals a collect click to the cooking flow. It is replaced after each click, so a
        /// completed source is never handed out again.
        /// </summary>
        private TaskCompletionSource<Unit> _collectClickedTcs = new TaskCompletionSource<Unit>();

        public ChefCookCollectShareController(
            IFeedpostSharingCommand feedpostSharingCommand,
            Func<AbstractNode, IChefCookCollectShareComponent> componentFactory,
            IChefAnalytics chefAnalytics,
            ChefSession chefSession,
            IChefCookCollectShareTutorialViewInformer viewInformer,
            IChefCookingFlowDataHolder cookingFlowDataHolder,
            AuthenticatedSession authenticatedSession,
            IRewardsManager rewardsManager,
            ChefEventAggregator eventAggregator)
        {
            _feedpostSharingCommand = feedpostSharingCommand;
            _componentFactory = componentFactory;
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
            _viewInformer = viewInformer;
            _cookingFlowDataHolder = cookingFlowDataHolder;
            _authenticatedSession = authenticatedSession;
            _rewardsManager = rewardsManager;
            _eventAggregator = eventAggregator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Gives the cooking flow a way to await the collect click; OnDispose sets it back to
            // null.
            _cookingFlowDataHolder.WaitForCollectClicked = WaitForCollectAsync;
            _component = _componentFactory(Canvas);
        }

        protected override void OnStart()
        {
            _component.ContinueButtonClicked += OnContinueButtonClicked;
            _eventAggregator.CookingFlowRequested.Subscribe(OnCookingFlowRequested);
            // The tutorial sees the component only while the controller is started; OnStop sets
            // this back to null.
            _viewInformer.CookCollectShareView = _component;
        }

        protected override void OnStop()
        {
            _component.ContinueButtonClicked -= OnContinueButtonClicked;
            _eventAggregator.CookingFlowRequested.Unsubscribe(OnCookingFlowRequested);
            _viewInformer.CookCollectShareView = null;
        }

        protected override void OnDispose()
        {
            _cookingFlowDataHolder.WaitForCollectClicked = null;
        }

        private void OnCookingFlowRequested(DishModel dish)
        {
            // Dishes already cooked leave the component untouched.
            if (dish.WasCooked)
            {
                return;
            }

            // Takes the first dish-cooked reward whose options carry brag data; a null Options is
            // skipped by the ?. check.
            var recipeRewardBragModel = _rewardsManager
                .List()
                .Where(r => r.IsChefDishCookedReward())
                .FirstOrDefault(r => r.Options?.Brag != null);
            // Sharing is offered only if the session supports it and such a reward exists.
            // Otherwise the empty model hides the check box below.
            var shareDetails = _authenticatedSession.SupportsSharing && recipeRewardBragModel != null
                ? Feedpost.FromBragInfo(recipeRewardBragModel.Options.Brag)
                : FeedpostModel.Empty;
            _feedpostModel = shareDetails;
            _dishId = dish.Id;
            // Each new dish starts unchecked with the button enabled again, which undoes the
            // disable made by the previous click.
            _component.SetCheckBoxState(false);
            _component.SetCheckBoxVisibility(!shareDetails.IsEmpty);
            _component.SetCollectButtonState(true);
        }

        /// <summary>
        /// Hands out the task of the source that is current at call time. A task fetched before a
        /// click completes on that click; one fetched after it waits for the next click.
        /// </summary>
        private Task WaitForCollectAsync() => _collectClickedTcs.Task;

        /// <summary>
        /// async void because it is an event handler. The wait is completed even when the sharing
        /// command throws, so the cooking flow continues.
        /// </summary>
        private async void OnContinueButtonClicked(bool needToShare)
        {
            // _dishId holds the id from the last cooking flow request, so an id of 42 gives the
            // text "dishId: 42".
            _chefAnalytics.SendChefFlowNotice(_chefSession.Id, ChefFlow.Cooking, ChefFlowAction.ButtonClicked, $"dishId: {_dishId}");

            // Disabled before the share is awaited, so further clicks cannot start a second share
            // or complete the next wait early. Only OnCookingFlowRequested enables it again.
            _component.SetCollectButtonState(false);
            try
            {
                if (needToShare)
                {
                    await _feedpostSharingCommand.ExecuteAsync(this, _feedpostModel);
                }
            }
            finally
            {
                // Completing before replacing releases every caller awaiting the old task, while
                // later callers get a fresh, uncompleted one.
                _collectClickedTcs.TrySetResult(Unit.Nothing);
                _collectClickedTcs = new TaskCompletionSource<Unit>();
            }
        }
    }
}
