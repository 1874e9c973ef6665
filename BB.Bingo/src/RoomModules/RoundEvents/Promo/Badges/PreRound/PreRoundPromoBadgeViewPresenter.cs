/*
 * Supplies the pre-round version of the shared promo timer presenter. The base class picks the
 * longest round promo and places its timer badge into a container. This subclass only decides
 * which badge view is built, asking the factory for the pre-round badge.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using Core;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.PreRound
{
    internal class PreRoundPromoBadgeViewPresenter : PromoTimerViewPresenterBase, IPreRoundPromoBadgeViewPresenter
    {
        private readonly IPromoBadgeViewFactory _badgeViewFactory;

        public PreRoundPromoBadgeViewPresenter
        (
            Func<IPromosManager> promoManagerFactory,
            IPromoBadgeViewFactory badgeViewFactory
        ) : base(promoManagerFactory)
        {
            _badgeViewFactory = badgeViewFactory;
        }
        
        protected override Task<OperationResult<IContentPromoBadgeView>> CreatePromoBadgeViewAsync(string badgeAssetName, CancellationToken token)
        {
            return _badgeViewFactory.CreatePreRoundPromoBadgeViewAsync(badgeAssetName, token);
        }
    }
}
