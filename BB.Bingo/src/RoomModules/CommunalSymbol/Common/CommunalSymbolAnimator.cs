/*
 * Plays the card-shifting effect for one card: it highlights and shakes the card, then starts one
 * column animation per column model, spaced by the configured delay, and waits for all of them.
 * Each column animation borrows a symbol item view from the caller's pool, shows it at the column,
 * shifts that column silently when the symbol lands, and returns the view to the pool. A
 * registration on the token resets the symbol target and requests a non-silent shift of every
 * column if cancellation happens. The only state kept is the config, read once from the info
 * provider.
 */
using BB.Bingo.RoomModules.CommunalSymbol.Card.Views;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;
using Core.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using BB.Utils;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common
{
    internal class CommunalSymbolAnimator : ICommunalSymbolAnimator
    {
        private readonly CommunalSymbolConfig _config;

        public CommunalSymbolAnimator(ICommunalSymbolInfoProvider communalSymbolInfoProvider)
        {
            _config = communalSymbolInfoProvider.Config;
        }
        
        public async Task ShowCardShiftingAnimationAsync(
            ICommunalSymbolCardView cardView,
            ObjectPool<ICommunalSymbolCardSymbolItemView> cardItemViewsPool,
            CommunalSymbolCardEffectModel cardEffectModel,
            CancellationToken token)
        {
            // If the token fires at any point while registered, this fallback requests every
            // column's shift at once.
            var tokenRegistration = token.Register(() =>
            {
                cardView.SetSymbolTargetDefaultState();
                cardEffectModel.ColumnShiftModels.ForEach(
                    x => cardView.ShiftColumnAsync(x, silentMode: false, token));
            });

            // An already-cancelled token returns here, after the registration above has run its
            // fallback.
            if (token.IsCancellationRequested)
                return;
            
            cardView.ShowBorderHighlight();
            cardView.ShakeCard();
            
            var columnShiftTasks = new List<Task>(capacity: cardEffectModel.ColumnShiftModels.Count);
            
            for (var i = 0; i < cardEffectModel.ColumnShiftModels.Count; i++)
            {
                // The symbol target is hidden just before the last column starts, so with three
                // columns it hides when i is 2.
                if (i == cardEffectModel.ColumnShiftModels.Count - 1)
                    cardView.HideSymbolTarget();
                
                columnShiftTasks.Add(
                    ShowColumnShiftingAnimationAsync(
                        cardView,cardItemViewsPool,cardEffectModel.ColumnShiftModels[i], 
                        token));
                
                // The wait also follows the last column. With the default 300 ms and three
                // columns, the starts fall at about 0, 300 and 600 ms, and the loop ends near 900
                // ms.
                await MonosyneTimer.WaitSafeAsync(
                    _config.CardSymbolStartAnimationDelayMs, 
                    cardView.FramePulse, 
                    token);
                
                if (token.IsCancellationRequested)
                    return;
            }

            // The border highlight stays on until every column task has completed.
            await Task.WhenAll(columnShiftTasks);
            cardView.HideBorderHighlight();
            
            // On the uncancelled path the fallback is removed here, so it cannot run after the
            // animated shifts are done.
            if (!token.IsCancellationRequested)
                tokenRegistration.Dispose();
        }

        /// <summary>
        /// The landed handler shifts the column silently and completes tcs. After ShowAsync ends,
        /// the view is detached and pooled before that shift is awaited.
        /// </summary>
        private static async Task ShowColumnShiftingAnimationAsync(
            ICommunalSymbolCardView cardView,
            ObjectPool<ICommunalSymbolCardSymbolItemView> cardItemViewsPool,
            CommunalSymbolColumnEffectModel columnShiftModel,
            CancellationToken token)
        {
            var tcs = new TaskCompletionSource<bool>();
            
            async void OnCardSymbolLanded()
            {
                await cardView.ShiftColumnAsync(columnShiftModel, silentMode: true, token);
                tcs.TrySetResult(true);
            }
            
            var symbolItemView = cardItemViewsPool.TakeOne();
            cardView.SetCardSymbolItemView(symbolItemView);
            
            symbolItemView.CardSymbolLanded += OnCardSymbolLanded;
            await symbolItemView.ShowAsync(columnShiftModel.ColumnIndex, token);
            symbolItemView.CardSymbolLanded -= OnCardSymbolLanded;
            
            cardView.RemoveCardSymbolItemView(symbolItemView);
            cardItemViewsPool.Return(symbolItemView);

            // When cancelled, the method does not wait for the landed shift. The token's fallback
            // then covers the column.
            if (!token.IsCancellationRequested)
                await tcs.Task;
        }
    }
}
