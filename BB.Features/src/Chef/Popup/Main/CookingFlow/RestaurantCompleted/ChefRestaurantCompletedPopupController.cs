/*
 * Runs the restaurant completion popup on top of the shared completion-popup base and adds a badge
 * that can fly off the popup. The constructor publishes three callbacks on the cooking-flow data
 * holder, so other cooking-flow code can close the popup, start the badge flight toward a node and
 * await the popup's hide; OnDispose clears them again. The badge view follows the controller's
 * lifecycle: it is created in OnInitialize, attached in OnStart, detached in OnStop and disposed
 * in OnDispose. Analytics notices for the completing-restaurant flow mark start, finish and the
 * continue click.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Main.CollectRewards;
using BB.Features.Chef.Popup.Main.CookingFlow.Common;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Rewards;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.CookingFlow.RestaurantCompleted
{
    internal class ChefRestaurantCompletedPopupController : ChefCompletionPopupControllerBase<IChefRestaurantCompletedPopup>
    {
        private readonly RestaurantCompletedModel _model;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly IChefCookingFlowDataHolder _cookingFlowDataHolder;
        private readonly ChefSession _chefSession;
        private readonly IChefAnalytics _chefAnalytics;
        /// <summary>
        /// Created once in OnInitialize and reused across starts; the popup holds it only between
        /// OnStart and OnStop.
        /// </summary>
        private IChefRestaurantCompletedBadgeView _badge;

        public ChefRestaurantCompletedPopupController(RestaurantCompletedModel model, IShowPopupCommand showPopupCommand, 
            IFeedpostSharingCommand feedpostSharingCommand, IChefResourcesPathResolver chefResourcesPathResolver, 
            IRewardsManager rewardsManager, IUiFactory uiFactory, IChefCookingFlowDataHolder cookingFlowDataHolder, 
            ChefSession chefSession, IChefDisplayRewardPresenter[] rewardPresenters, IChefFlyRewardsAnimationPresenter[] flyRewardsAnimationPresenters, 
            IOverlayFactory overlayFactory, IChefAnalytics chefAnalytics, AuthenticatedSession authenticatedSession)
            : base(feedpostSharingCommand, rewardsManager, showPopupCommand, rewardPresenters, 
                  flyRewardsAnimationPresenters, overlayFactory, authenticatedSession)
        {
            _model = model;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _uiFactory = uiFactory;
            _cookingFlowDataHolder = cookingFlowDataHolder;
            _chefSession = chefSession;
            _chefAnalytics = chefAnalytics;

            _cookingFlowDataHolder.CloseRestaurantCompletedPopup = ClosePopup;
            _cookingFlowDataHolder.PlayRestaurnatCompletedBadgeFlyAnimation = PlayBadgeFlyingAnimationAsync;
            // The lambda reads Popup when it is invoked, not now, so it awaits the popup view that
            // exists at that time.
            _cookingFlowDataHolder.RestaurantCompletedPopupHidden = () => Popup.WaitForPopupHiddenAsync();
        }

        protected override IChefRestaurantCompletedPopup CreatePopupView()
        {
            return _uiFactory.Create<IChefRestaurantCompletedPopup>(_chefResourcesPathResolver.GetRestaurantCompletedPopupPath(_chefSession.Id));
        }

        protected override FeedpostModel FeedpostModel => _model.FeedpostModel;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _badge = _uiFactory.Create<IChefRestaurantCompletedBadgeView>(_chefResourcesPathResolver.GetRestaurantCompletedBadgePath(_chefSession.Id));
        }

        protected override void OnStart()
        {
            // Set before calling base.OnStart, so the title state and the badge are already in the
            // popup for whatever the base start does.
            Popup.SetModel(_model.AsViewModel());
            Popup.SetBadge(_badge);

            base.OnStart();
        }

        protected override void OnStop()
        {
            // Detaching here lets a later OnStart call SetBadge again without hitting the
            // badge-already-set exception.
            Popup.RemoveBadge();

            base.OnStop();
        }

        protected override void OnDispose()
        {
            // Cleared so the data holder can no longer call into this disposed controller.
            _cookingFlowDataHolder.CloseRestaurantCompletedPopup = null;
            _cookingFlowDataHolder.PlayRestaurnatCompletedBadgeFlyAnimation = null;
            _cookingFlowDataHolder.RestaurantCompletedPopupHidden = null;

            // The controller created this badge view in OnInitialize, so it is the one that
            // disposes it.
            _badge.Dispose();

            base.OnDispose();
        }

        protected override System.IDisposable WrapShowPopupWithAnalytics()
        {
            // Started is sent at once and Finished when the caller disposes the returned object,
            // so the two notices bracket whatever the caller wraps with it.
            _chefAnalytics.SendChefFlowNotice(_chefSession.Id, ChefFlow.CompletingRestaurant, ChefFlowAction.Started);

            return new DisposableSource(() =>
            {
                _chefAnalytics.SendChefFlowNotice(_chefSession.Id, ChefFlow.CompletingRestaurant, ChefFlowAction.Finished);
            });
        }

        protected override void SendContinueButtonClickedAnalytics()
        {
            _chefAnalytics.SendChefFlowNotice(_chefSession.Id, ChefFlow.CompletingRestaurant, ChefFlowAction.ButtonClicked);
        }

        private void ClosePopup()
        {
            Popup.DoClose(Monosyne.Unit.Nothing);
        }

        private async Task PlayBadgeFlyingAnimationAsync(AbstractNode destination)
        {
            // The wait is set up before the state change is requested, so an entry into flying
            // that happens during ShowFlyAnimation is not missed.
            Task waitForFlying = _badge.WaitForStartFlyingAsync();

            _badge.ShowFlyAnimation();
            // The stars effect plays alongside the badge's own animation.
            Popup.ShowStarsEffect();

            await waitForFlying;

            // The move begins only once the badge has entered flying and lasts that state's
            // duration, so the flight and the state end together.
            await Popup.MoveBadgeAsync(destination, _badge.FlyingStateDuration);
        }
    }
}
