/*
 * Shows on the canvas the badge of the active round promo with the longest timer and keeps it in
 * step with promo manager events. Each start creates a fresh promos manager. If the manager is
 * missing, an error is reported. Otherwise a badge is shown and the controller then subscribes to
 * PromosEnded and RoundPromoUpdated. OnStop unsubscribes, disposes and drops the manager, then
 * removes the badge. At most one badge view is held at a time.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Logging;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using Core;
using JetBrains.Annotations;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.PreRound
{
    [UsedImplicitly]
    internal class PreRoundPromoTimerBadgeController : ControllerBase
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(PreRoundPromoTimerBadgeController), LogCategory.Bingo);
        private readonly IPreRoundPromoViewFactory _badgeViewFactory;
        /// <summary>
        /// Called on every start for a new manager, which this controller owns and disposes in
        /// OnStop.
        /// </summary>
        private readonly Func<IPromosManager> _promoManagerCreateFunc;
        private readonly IErrorHandler _errorHandler;

        private IContentPromoBadgeView _badgeView;
        private IPromosManager _promosManager;

        public PreRoundPromoTimerBadgeController(
            IPreRoundPromoViewFactory badgeViewFactory,
            Func<IPromosManager> promoManagerCreateFunc,
            IErrorHandler errorHandler)
        {
            _badgeViewFactory = badgeViewFactory;
            _promoManagerCreateFunc = promoManagerCreateFunc;
            _errorHandler = errorHandler;
        }

        public override bool HasFastInitialization => true;


        /// <summary>
        /// A non-null view means a badge is attached to the canvas; HideBadge clears it.
        /// </summary>
        private bool IsBadgeShowed => _badgeView != null;

        protected override void OnInitialize()
        {
       
        }

        protected override async void OnStart()
        {
            _promosManager = _promoManagerCreateFunc.Invoke();

            if (_promosManager == null)
            {
                // The error code is passed through as given; the start is abandoned without a
                // badge or subscriptions.
                _errorHandler.Handle(
                    new ReportableError(
                        35008,
                        $"{nameof(_promoManagerCreateFunc)} is null"));
                return;
            }

            await TryShowBadgeAsync();

            // check if somehow _conroller stoped
            if (!IsControllerAlive)
            {
                return;
            }


            _promosManager.PromosEnded += OnPromosEnded;
            _promosManager.RoundPromoUpdated += OnPromoUpdated;
        }

        protected override void OnStop()
        {
            if (_promosManager != null)
            {
                // Handlers are detached before Dispose so the disposed manager keeps no reference
                // back to this controller.
                _promosManager.PromosEnded -= OnPromosEnded;
                _promosManager.RoundPromoUpdated -= OnPromoUpdated;

                _promosManager.Dispose();
                _promosManager = null;
            }

            if (IsBadgeShowed)
            {
                HideBadge();
            }
        }

   

        protected override void OnDispose()
        {
        }
      


        private void OnPromosEnded()
        {
            if (IsBadgeShowed)
            {
                HideBadge();
            }
        }

        /// <summary>
        /// An update arriving while a badge is shown is ignored. A badge only appears here when
        /// none is currently showing.
        /// </summary>
        private async void OnPromoUpdated()
        {
            if (!IsBadgeShowed)
            {
                await TryShowBadgeAsync();
            }
        }

        /// <summary>
        /// Any current badge is removed first. The promo is the longest-timer round promo among
        /// those with IsActive. If the factory reports cancellation, for example on stop, nothing
        /// is assigned and no badge stays held.
        /// </summary>
        private async Task TryShowBadgeAsync()
        {
            if (IsBadgeShowed)
            {
                HideBadge();
            }

            if (!_promosManager.TryGetLongestRoundPromoWithTimer(out IPromo promo, p => p.IsActive))
            {
                return;
            }

            Log.Info($"{nameof(TryShowBadgeAsync)}. BadgeAssetName: {promo.BadgeAssetName}");

            OperationResult<IContentPromoBadgeView> createBadge = 
                await _badgeViewFactory.CreateAsync(promo.BadgeAssetName, StopToken);

            if (createBadge.IsCancelled)
            {
                return;
            }
            
            _badgeView = createBadge.Result;
            Canvas.AddChild(_badgeView);
            
            // Registers the new view with the manager as its longest-promo timer view.
            _promosManager.SetLongestPromoTimerView(_badgeView);
        }
        
        private void HideBadge()
        {
            // The view is removed with AutoDespose and the field is cleared, so IsBadgeShowed
            // turns false.
            Canvas.RemoveChild(_badgeView, ComponentRemoveMode.AutoDespose);
            _badgeView = null;
        }
    }
}
