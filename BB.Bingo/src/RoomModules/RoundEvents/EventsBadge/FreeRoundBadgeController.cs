/*
 * Supplies the free-round badge view to FreeRoundBadgeControllerBase, which receives the session's
 * city id and the free-round reward facade at construction. The view comes from the badge factory
 * with BadgeType.FreeRound and carries a fixed caption.
 */
using BB.Features.Badges;
using BB.Features.Badges.Common;
using BB.Features.Badges.Views;
using BB.Features.CityFreeRounds;
using BB.Bingo.Common.Session;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge
{
    [UsedImplicitly]
    internal class FreeRoundBadgeController : FreeRoundBadgeControllerBase
    {
        private const string FreeRoundText = "This Round Only!";

        private readonly IBadgeViewFactory _badgeViewFactory;

        public FreeRoundBadgeController(
            IBadgeViewFactory badgeViewFactory,
            IBingoSession bingoSession,
            FreeRoundRewardFacade freeRoundRewardFacade) 
            : base(bingoSession.City.Id, freeRoundRewardFacade)
        {
            _badgeViewFactory = badgeViewFactory;
        }
        
        /// <summary>
        /// Each call builds a new view from the factory and sets the fixed caption on it before
        /// returning it.
        /// </summary>
        protected override IFreeRoundBadgeView CreateFreeRoundBadgeView()
        {
            IFreeRoundBadgeView view = _badgeViewFactory.CreateFreeRoundBadge(BadgeType.FreeRound);
            
            view.SetText(FreeRoundText);

            return view;
        }
    }
}
