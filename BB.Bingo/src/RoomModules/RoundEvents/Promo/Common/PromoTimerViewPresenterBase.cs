/*
 * Shared logic for placing the longest round promo's timer badge into a container and registering
 * that badge with the promo manager. The manager is created once in the constructor and released
 * in Dispose. Subclasses decide only how the badge view is created.
 */
using BB.Bingo.Room.Common.Promo;
using Core;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Common
{
    internal abstract class PromoTimerViewPresenterBase : IPromoBadgeViewPresenter, IDisposable
    {
        private readonly IPromosManager _promoManager;
        private readonly CancellationTokenSource _disposeTokenSource = new CancellationTokenSource();

        protected PromoTimerViewPresenterBase(Func<IPromosManager> promoManagerFactory)
        {
            _promoManager = promoManagerFactory();
        }

        public async Task PresentAtAsync(IPromoTimerViewContainer container, CancellationToken token)
        {
            if (_promoManager.TryGetLongestRoundPromoWithTimer(out var promo) == false)
            {
                return;
            }

            // A timer view already present in the container is reused and registered as it is, so
            // no second badge is created.
            if (container.TryGetPromoTimerView(out var existingTimerView))
            {
                _promoManager.SetLongestPromoTimerView(existingTimerView);
                return;
            }

            // When the container has neither a timer view nor a holder, nothing is shown.
            if (container.TryGetPromoTimerHolder(out var holderNode))
            {
                // Linking the tokens lets either the caller or Dispose cancel the pending load. A
                // cancelled result leaves both the container and the manager untouched.
                var stopTokenSource = CancellationTokenSource.CreateLinkedTokenSource(_disposeTokenSource.Token, token);
                var badgeViewResult = await CreatePromoBadgeViewAsync(promo.BadgeAssetName, stopTokenSource.Token);
                if (badgeViewResult.IsCancelled)
                {
                    return;
                }
                var promoTimerView = badgeViewResult.Result;
                holderNode.AddWithScaling(promoTimerView);
                // should assign it after instantiating
                _promoManager.SetLongestPromoTimerView(promoTimerView);
            }
        }
        
        protected abstract Task<OperationResult<IContentPromoBadgeView>> CreatePromoBadgeViewAsync(string badgeAssetName, CancellationToken token);
        
        public void Dispose()
        {
            // Cancelling first stops any load still in flight before the manager it would report
            // to is disposed.
            _disposeTokenSource.Cancel();
            _promoManager.Dispose();
        }
    }
}
