/*
 * Shows the Blitzy Birthday overlay animation for the opened store tab while that tab still has
 * showings left, then plays the tab's own UI-action animation. Initialize copies the per-tab
 * counts from the model into a mutable dictionary, and each successful showing lowers that tab's
 * count. Initialize has to run before PlayAnimations, because HasToBeShown reads the dictionary
 * through a null-forgiving operator. PlayAnimations stores the view and the token in fields so the
 * private helpers can share them, and DeInitialize clears only the view reference.
 */
#nullable enable
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.MainPopup.BehaviourStrategies;
using BB.Features.Store.MainPopup.Views;
using BB.Features.Store.Models;
using BB.Features.Store.PromoEvents.BlitzyBirthday.Models;
using BB.Features.UiActions.Models;

namespace BB.Features.Store.PromoEvents.BlitzyBirthday
{
    internal class BlitzyBirthdayAnimationStorePopupBehaviourStrategy: IStorePopupBehaviourStrategy
    {
        /// <summary>
        /// A count with this value means the tab shows the animation every time it opens, and the
        /// count is never decremented.
        /// </summary>
        private const int EndlessDisplaying = -1;
        
        private readonly IShowBlitzyBirthdayStoreAnimationCommand _showBlitzyBirthdayStoreAnimationCommand;
        private IStorePopupView? _storeView;
        private CancellationToken _cancellationToken;
        private System.Collections.Generic.Dictionary<StoreTab, int>? _showingCountsPerTabs;

        public BlitzyBirthdayAnimationStorePopupBehaviourStrategy(IShowBlitzyBirthdayStoreAnimationCommand showBlitzyBirthdayStoreAnimationCommand)
        {
            _showBlitzyBirthdayStoreAnimationCommand = showBlitzyBirthdayStoreAnimationCommand;
        }

        public bool IsEligible(StorePopupBehaviourStrategyType type)
            => type == StorePopupBehaviourStrategyType.BlitzyBirthdayAnimation;

        public void Initialize(StorePopupBehaviourStrategyModel storePopupBehaviourStrategyModel)
        {
            var model = (BlitzyBirthdayAnimationStorePopupBehaviourStrategyModel)storePopupBehaviourStrategyModel;
            // This builds a new dictionary, so decrementing counts here never changes the model's
            // read-only data.
            _showingCountsPerTabs = model.Data.ToDictionary(p => p.Key, p => p.Value);
        }

        public void DeInitialize()
        {
            _storeView = null;
        }

        /// <summary>
        /// This method is async void, so the caller gets control back at the first await and cannot
        /// await the whole sequence. If cancellation is requested after the birthday stage, the tab
        /// animation is skipped.
        /// </summary>
        public async void PlayAnimations(IStorePopupView popupView, UiActionModel actionModel,StoreTab tab, string storeContext, CancellationToken token)
        {
            _storeView = popupView;
            _cancellationToken = token;
            await TryShowBlitzyBirthdayAnimationAsync(tab);
            
            if (_cancellationToken.IsCancellationRequested) return;
            
            PlayTabAnimation(actionModel, storeContext, token);
        }
        
        public Task PreloadResourceAsync(CancellationToken token) => Task.CompletedTask;
        
        private async void PlayTabAnimation(UiActionModel actionModel, string storeContext, CancellationToken token)
        {
            // This assumes PlayAnimations has already set _storeView.
            await _storeView!.TabView.TabAnimator.PlayAnimationAsync(actionModel, storeContext, token);
        }

        private async Task TryShowBlitzyBirthdayAnimationAsync(StoreTab storeTab)
        {
            // The method returns early so that no overlay is created once the token is cancelled.
            if (_cancellationToken.IsCancellationRequested) return;
            
            if (HasToBeShown(storeTab))
            {
                var showed = await _showBlitzyBirthdayStoreAnimationCommand
                    .ExecuteAsync(_storeView!.OverlayComponent.Container, _cancellationToken);

                if (_cancellationToken.IsCancellationRequested) return;

                // A count goes down only when the command reports a real showing and the count is
                // positive, so -1 stays endless. For example, a tab starting at 2 shows twice,
                // reaches 0 and then stops showing.
                if (showed && _showingCountsPerTabs![storeTab] > 0)
                {
                    _showingCountsPerTabs[storeTab]--;
                }
            }
        }
        
        /// <summary>
        /// This parses as (found &amp;&amp; count &gt; 0) || count == -1. A tab that isn't in the
        /// dictionary leaves count at 0, so it never shows. Examples: 3 gives true, 0 gives false,
        /// -1 gives true.
        /// </summary>
        private bool HasToBeShown(StoreTab tab)
            => _showingCountsPerTabs!.TryGetValue(tab, out var count) && count > 0 || count == EndlessDisplaying;
    }
}
