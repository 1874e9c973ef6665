/*
 * Supplies the in-round version of the shared promo timer presenter. The base class picks the
 * longest round promo and places its badge into the container, while this subclass builds that
 * badge through the factory's round badge path list.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using Core;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round
{
    internal class RoundPromoTimerViewPresenter : PromoTimerViewPresenterBase, IRoundPromoBadgeViewPresenter
    {
        private readonly IPromoBadgeViewFactory _badgeViewFactory;
        
        public RoundPromoTimerViewPresenter
        (
            Func<IPromosManager> promoManagerFactory,
            IPromoBadgeViewFactory badgeViewFactory
        ) : base(promoManagerFactory)
        {
            _badgeViewFactory = badgeViewFactory;
        }

        protected override Task<OperationResult<IContentPromoBadgeView>> CreatePromoBadgeViewAsync(string badgeAssetName, CancellationToken token)
        {
            return _badgeViewFactory.CreateRoundPromoBadgeViewAsync(badgeAssetName, token);
        }
    }
}
