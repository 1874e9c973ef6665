/*
 * Plays the flying-credits animation for a credits reward and claims that reward. Initialize picks
 * the first credits reward and builds the animation component from the config factory.
 * AnimateAsync wraps the source node and registers the animation with the collect-credits
 * animator. Inside the registration scope it claims the reward and waits for the animator's
 * result, then disposes the registration. With no credits reward both steps do nothing. Initialize
 * must run before AnimateAsync, which uses the component and reward it stores.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Rewards;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Utils.Api;

namespace BB.Features.Chef.Popup.Main.CollectRewards.CreditsAnimator
{
    internal class ChefFlyCreditsAnimationPresenter : IChefFlyRewardsAnimationPresenter
    {
        private readonly IRewardsManager _rewardsManager;
        private readonly IChefFlyCreditsAnimationConfigFactory _flyConfigFactory;
        private readonly Func<ChefFlyCreditsAnimationComponentConfig, IChefFlyCreditsAnimationComponent> _flyCreditsAnimationComponentFactory;
        private readonly IChefCollectCreditsAnimator _collectCreditsAnimator;
        private readonly Func<ContainerNode, IChefFlyCreditsSourceComponent> _flyCreditsSourceComponentFactory;
        private RewardModel _reward;
        private IChefFlyCreditsAnimationComponent _flyCreditsAnimationComponent;
        private IChefFlyCreditsSourceComponent _flyCreditsSourceComponent;

        public ChefFlyCreditsAnimationPresenter(IRewardsManager rewardsManager,
                                                IChefFlyCreditsAnimationConfigFactory flyConfigFactory,
                                                Func<ChefFlyCreditsAnimationComponentConfig, IChefFlyCreditsAnimationComponent> flyCreditsAnimationComponentFactory,
                                                IChefCollectCreditsAnimator collectCreditsAnimator,
                                                Func<ContainerNode, IChefFlyCreditsSourceComponent> flyCreditsSourceComponentFactory)
        {
            _rewardsManager = rewardsManager;
            _flyConfigFactory = flyConfigFactory;
            _flyCreditsAnimationComponentFactory = flyCreditsAnimationComponentFactory;
            _collectCreditsAnimator = collectCreditsAnimator;
            _flyCreditsSourceComponentFactory = flyCreditsSourceComponentFactory;
        }

        public ChefRewardsAnimationPriority Priority => ChefRewardsAnimationPriority.Credits;

        public void Initialize(RewardModel[] rewards)
        {
            // Only the first credits reward is handled and any others are ignored; with none,
            // _reward stays null and the later steps are skipped.
            _reward = rewards.FirstOrDefault(r => r.Type == RewardType.Credits);
            if (_reward != null)
            {
                // The config factory throws for any event it does not map, so such a credits
                // reward makes Initialize throw.
                _flyCreditsAnimationComponent = _flyCreditsAnimationComponentFactory(_flyConfigFactory.Create(_reward));
            }
        }

        public async Task AnimateAsync(ContainerNode flyFromNodeSource, IViewContext viewContext, CancellationToken token)
        {
            if (_reward != null)
            {
                // The source component is rebuilt from the node passed to each call, so the
                // credits fly from the node of the latest call.
                _flyCreditsSourceComponent = _flyCreditsSourceComponentFactory(flyFromNodeSource);
                // The animator calls this delegate with its target widget, and the component then
                // flies credits from the source node to it under the same token.
                using (await _collectCreditsAnimator.RegisterAnimationAsync(GetAnimationMode(_reward),
                                                                            widget => _flyCreditsAnimationComponent.PlayAnimationAsync(widget, _flyCreditsSourceComponent.FlyCreditsFromNode, token),
                                                                            viewContext,
                                                                            token))
                {
                    // The claim happens only after registration has completed, and the
                    // registration is disposed only after the animator's result has been awaited.
                    _rewardsManager.ClaimRewards(new[] { _reward });
                    await _collectCreditsAnimator.Result;
                }
            }
        }

        public void Dispose()
        {
            // The component is null when Initialize found no credits reward, which
            // DisposeIfNotNull allows for.
            _flyCreditsAnimationComponent.DisposeIfNotNull();
        }

        private static ChefCollectCreditsAnimationMode GetAnimationMode(RewardModel reward)
        {
            // This mapping accepts the same four events as the config factory, with the
            // recompleted event using the cook-off round mode; any other event throws.
            return reward.Event switch
            {
                RewardEvent.ChefRestaurantCompleted or RewardEvent.ChefSecretCategoryCompleted => ChefCollectCreditsAnimationMode.RestaurantCompleteAnimation,
                RewardEvent.ChefRestaurantRecompleted                                          => ChefCollectCreditsAnimationMode.CookOffChallengeRoundCompleteAnimation,
                RewardEvent.ChefTradeOfferAccepted                                             => ChefCollectCreditsAnimationMode.TradeOfferAcceptedAnimation,
                _                                                                              => throw new ArgumentOutOfRangeException(nameof(reward.Event), reward.Event, null)
            };
        }
    }
}
