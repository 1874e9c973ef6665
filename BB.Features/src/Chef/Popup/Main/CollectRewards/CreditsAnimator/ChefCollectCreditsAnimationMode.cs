/*
 * Five modes naming the context of a collect-credits animation. One mode is passed to each
 * RegisterAnimationAsync call on the credits animator.
 */
using BB.Controllers;

namespace BB.Features.Chef.Popup.Main.CollectRewards.CreditsAnimator
{
    public enum ChefCollectCreditsAnimationMode
    {
        RegularCookAnimation,
        RestaurantCompleteAnimation,
        CookOffChallengeRoundCompleteAnimation,
        MidTierGiftCollectAnimation,
        TradeOfferAcceptedAnimation,
    }
}
