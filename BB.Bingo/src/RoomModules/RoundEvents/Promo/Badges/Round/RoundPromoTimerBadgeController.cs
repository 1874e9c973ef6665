/*
 * Shows a timer badge for the current longest round promo in the top rank panel while the
 * controller runs. On start it creates a fresh promo manager and loads the round badge view. It
 * wraps the view in a rank panel item and, once the panel accepts that item, hands the view to the
 * manager as the longest promo timer view. Stopping disposes the manager and takes the badge down.
 * _badgeView and _badgeModel are set and cleared together, and a non-null _badgeView is what marks
 * the badge as shown.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Logging;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Common;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using XLog;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round
{
    internal class RoundPromoTimerBadgeController : ControllerBase
    {
        private readonly Func<IPromosManager> _promoManagerCreateFunc;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IPromoBadgeViewFactory _badgeViewFactory;
        private readonly IErrorHandler _errorHandler;

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RoundPromoTimerBadgeController), LogCategory.Bingo);
        public override bool HasFastInitialization => true;

        private IContentPromoBadgeView _badgeView;
        private bool IsBadgeActive => _badgeView != null;
        private RankPanelItemModel _badgeModel;
        private IPromosManager _promosManager;

        public RoundPromoTimerBadgeController(
            IPromoBadgeViewFactory badgeViewFactory,
            Func<IPromosManager> promoManagerCreateFunc,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IErrorHandler errorHandler)
        {
            _badgeViewFactory = badgeViewFactory;
            _promoManagerCreateFunc = promoManagerCreateFunc;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _errorHandler = errorHandler;
        }

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// A new manager is taken on every start and released in OnStop. If the factory yields
        /// null, the failure is reported to the error handler and no badge is attempted.
        /// </summary>
        protected override async void OnStart()
        {
            _promosManager = _promoManagerCreateFunc();
            if (_promosManager == null)
            {
                _errorHandler.Handle(new ReportableError(35008, "Null PromoManager"));
                return;
            }

            await TryShowBadgeAsync();
        }

        protected override void OnStop()
        {
            // The manager is released before the badge is hidden, and the field is cleared so that
            // a later start builds its own manager.
            _promosManager?.Dispose();
            _promosManager = null;
            
            if (IsBadgeActive)
            {
                HideBadge();
            }
        }

        protected override void OnDispose()
        {
        }

        private async Task TryShowBadgeAsync()
        {
            // Any badge left from an earlier run is removed first, so a new badge does not stack
            // on top of an old one.
            if (IsBadgeActive)
            {
                HideBadge();
            }

            if (!_promosManager.TryGetLongestRoundPromoWithTimer(out IPromo currentPromo))
            {
                return;
            }
            
            Log.Info($"TryShowBadgeAsync. BadgeAssetName: {currentPromo.BadgeAssetName}");

            // Creation is tied to StopToken, so stopping the controller while the view loads ends
            // in a cancelled result. In that case nothing is stored and the badge stays inactive.
            var result = await _badgeViewFactory.CreateRoundPromoBadgeViewAsync(currentPromo.BadgeAssetName, StopToken);
            if (result.IsCancelled)
            {
                return;
            }
            _badgeView = result.Result;
            _badgeModel = new RankPanelItemModel(_badgeView, TopRankPanelPriority.PromoBadgeItem);

            var topRankView = _bingoRoomLayoutView.GetView<IRankView>().TopLayoutPresenter;
            // The view is registered with the promo manager only when the top panel accepts the
            // item.
            if (topRankView.TryAddItem(_badgeModel))
            {
                _promosManager.SetLongestPromoTimerView(_badgeView);
            }
        }

        private void HideBadge()
        {
            var topRankView = _bingoRoomLayoutView.GetView<IRankView>().TopLayoutPresenter;
            topRankView.TryRemoveItem(_badgeModel);
            _badgeModel = null;
            _badgeView.Dispose();
            _badgeView = null;
        }
    }
}
