/*
 * Prepares and plays the tier points reward flight. Initialize finds the reward and creates the
 * flying view from a path chosen by session id and by which screen owns the animation.
 * AnimateAsync then builds a source component on the node the points fly from and an animation
 * component on the current view, claims the reward and awaits the flight. Initialize must run
 * first: AnimateAsync reads the reward and view it sets, and with no reward found nothing is
 * created, claimed or played.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CollectRewards.TierPointsAnimator
{
    /// <summary>
    /// Plays the tier points reward flight; does nothing unless the rewards include tier points.
    /// </summary>
    internal class ChefFlyTierPointsAnimationPresenter : IChefFlyRewardsAnimationPresenter
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        /// <summary>
        /// Both factories build their component on the container they are given: the animation one
        /// on the current view, the source one on the node passed in as the fly origin.
        /// </summary>
        private readonly Func<ContainerNode, IChefFlyTierPointsAnimationComponent>
            _flyTierPointsAnimationComponentFactory;
        private readonly ChefSession _chefSession;
        private readonly Func<ContainerNode, IChefFlyTierPointsSourceComponent>
            _flyTierPointsSourceComponentFactory;
        private readonly IRewardsManager _rewardsManager;

        public ChefFlyTierPointsAnimationPresenter(IUiFactory uiFactory,
            IChefResourcesPathResolver pathResolver,
            Func<ContainerNode, IChefFlyTierPointsAnimationComponent>
                flyTierPointsAnimationComponentFactory,
            ChefSession chefSession,
            Func<ContainerNode, IChefFlyTierPointsSourceComponent>
                flyTierPointsSourceComponentFactory, IRewardsManager rewardsManager)
        {
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _flyTierPointsAnimationComponentFactory = flyTierPointsAnimationComponentFactory;
            _chefSession = chefSession;
            _flyTierPointsSourceComponentFactory = flyTierPointsSourceComponentFactory;
            _rewardsManager = rewardsManager;
        }

        public ChefRewardsAnimationPriority Priority => ChefRewardsAnimationPriority.TierPoints;

        /// <summary>
        /// Set by Initialize and AnimateAsync and read across calls, so this presenter holds the
        /// state of one reward animation.
        /// </summary>
        private RewardModel _reward;
        private IContentView _tierPointsView;
        private IChefFlyTierPointsAnimationComponent _flyTierPointsAnimationComponent;
        private IChefFlyTierPointsSourceComponent _flyTierPointsSourceComponent;

        public void Initialize(RewardModel[] rewards)
        {
            // Only the first tier points reward is used; any others in the array are ignored.
            _reward = rewards.FirstOrDefault(r => r.Type == RewardType.ChefTierPoints);
            if (_reward != null)
            {
                // GetAnimationOwner runs here, so a tier points reward with an unsupported event
                // throws during Initialize, before any view is created.
                _tierPointsView =
                    _uiFactory.Create<UiControl>(
                        _pathResolver.GetFlyTierPointViewPath(_chefSession.Id, GetAnimationOwner(_reward)));
            }
        }

        public async Task AnimateAsync(ContainerNode flyFromNodeSource, IViewContext viewContext,
            CancellationToken token)
        {
            if (_reward != null)
            {
                // New components are made on each AnimateAsync call and replace the fields, so
                // only the latest pair stays referenced.
                _flyTierPointsSourceComponent =
                    _flyTierPointsSourceComponentFactory.Invoke(flyFromNodeSource);

                _flyTierPointsAnimationComponent =
                    _flyTierPointsAnimationComponentFactory.Invoke(viewContext.View);

                // The reward is claimed before the flight starts, so it is claimed even if the
                // animation fails or is cancelled.
                _rewardsManager.ClaimRewards(new[] { _reward });

                // The points start at the source component's FlyTierPointsFromNode and fly within
                // the view context given here.
                await _flyTierPointsAnimationComponent.PlayFlyAnimationAsync(
                    _tierPointsView,
                    _flyTierPointsSourceComponent.FlyTierPointsFromNode,
                    viewContext);
            }
        }

        public void Dispose()
        {
            // The view exists only when a tier points reward was found, hence the null-tolerant
            // dispose.
            _tierPointsView.DisposeIfNotNull();
        }

        /// <summary>
        /// Maps the reward event to the screen that plays the flight; any other event throws.
        /// </summary>
        private static ChefFlyRewardsAnimationOwner GetAnimationOwner(RewardModel reward)
        {
            switch (reward.Event)
            {
                case RewardEvent.ChefCategoryCompleted:
                    return ChefFlyRewardsAnimationOwner.CategoryCompletedOverlay;
                // A recompleted restaurant uses the same popup as a first completion, as do secret
                // category completions, while an ordinary category completion plays on its
                // overlay.
                case RewardEvent.ChefRestaurantCompleted:
                case RewardEvent.ChefRestaurantRecompleted:
                case RewardEvent.ChefSecretCategoryCompleted:
                    return ChefFlyRewardsAnimationOwner.RestaurantCompletedPopup;
                default:
                    throw new ArgumentOutOfRangeException(nameof(RewardModel.Event), reward.Event, null);
            }
        }
    }
}
