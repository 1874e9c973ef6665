/*
 * Postcard variant of the free-round badge controller. It passes the city id from the postcard
 * parameters and the reward facade to the base, and supplies the view by asking the badge factory
 * for a PostcardFreeRound badge.
 */
using BB.Features.Badges;
using BB.Features.Badges.Common;
using BB.Features.Badges.Views;
using BB.Features.CityFreeRounds;

namespace BB.Features.Postcard.Badges
{
    internal class FreeRoundBadgeController : FreeRoundBadgeControllerBase
    {
        private readonly IBadgeViewFactory _badgeViewFactory;

        public FreeRoundBadgeController(PostcardBadgeParameters parameters, FreeRoundRewardFacade freeRoundRewardFacade,
            IBadgeViewFactory badgeViewFactory) : base(parameters.CityId, freeRoundRewardFacade)
        {
            _badgeViewFactory = badgeViewFactory;
        }

        protected override IFreeRoundBadgeView CreateFreeRoundBadgeView()
        {
            return _badgeViewFactory.CreateFreeRoundBadge(BadgeType.PostcardFreeRound);
        }
    }
}
