/*
 * Turns a credits reward into the fly-credits animation config, chosen by the reward's event. The
 * event decides which popup owns the animation, how many credits fly and the delay value. The
 * particle and fly-credit view paths are then resolved for that owner and the chef session id.
 */
using System;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Main.CollectRewards.CreditsAnimator;
using BB.Features.Chef.Popup.Main.Infrastructure;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Popup.Main.CollectRewards.CreditsAnimator
{
    internal class ChefFlyCreditsAnimationConfigFactory : IChefFlyCreditsAnimationConfigFactory
    {
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly Domain.Sessions.ChefSession _chefSession;

        public ChefFlyCreditsAnimationConfigFactory(IChefResourcesPathResolver pathResolver,
                                                    Domain.Sessions.ChefSession chefSession)
        {
            _pathResolver = pathResolver;
            _chefSession = chefSession;
        }

        public ChefFlyCreditsAnimationComponentConfig Create(RewardModel reward)
        {
            // Restaurant or secret category completed gives 10 credits with delay 130, and a
            // recompleted restaurant gives 5 with 150. An accepted trade offer gives 3 with 200.
            // Any other event throws ArgumentOutOfRangeException, so callers may pass only these
            // four events.
            return reward.Event switch
            {
                RewardEvent.ChefRestaurantCompleted or RewardEvent.ChefSecretCategoryCompleted => CreateInternal(ChefFlyRewardsAnimationOwner.RestaurantCompletedPopup,
                                                                                                                 10,
                                                                                                                 130),
                RewardEvent.ChefRestaurantRecompleted => CreateInternal(ChefFlyRewardsAnimationOwner.RestaurantCompletedPopup,
                                                                        5,
                                                                        150),
                RewardEvent.ChefTradeOfferAccepted => CreateInternal(ChefFlyRewardsAnimationOwner.TradeOfferPopup,
                                                                     3,
                                                                     200),
                _ => throw new ArgumentOutOfRangeException(nameof(reward.Event), reward.Event, null)
            };
        }

        /// <summary>
        /// Both view paths depend on the owner as well as the session, so each popup type can
        /// supply its own particle and credit views.
        /// </summary>
        private ChefFlyCreditsAnimationComponentConfig CreateInternal(ChefFlyRewardsAnimationOwner animationOwner,
                                                                      int flyCount,
                                                                      int flyDelay)
        {
            return new()
            {
                ParticlesViewPath = _pathResolver.GetCreditAnimationParticlesViewPath(_chefSession.Id, animationOwner),
                FlyCreditViewPath = _pathResolver.GetFlyCreditViewPath(_chefSession.Id, animationOwner),
                FlyCreditsCount = flyCount,
                FlyDelay = flyDelay
            };
        }
    }
}
