/*
 * Base for card updaters that each handle one kind of square modifier. UpdateAsync keeps only the
 * squares a subclass accepts through IsSuitable and loads a modifier view for each one through
 * CreateModifierViewAsync. Each view is attached to the matching square of the card view. All
 * selected squares run concurrently, and the returned task ends when every one has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Cards.Updaters
{
    /// <summary>
    /// Представляет базовый класс для обработчика обновления карточки для конкретного квадрата
    /// </summary>
    internal abstract class PvpSquareCardUpdaterBase : IPvpCardUpdater
    {
        #region Implementation of IPvpCardUpdater

        public Task UpdateAsync(IReadOnlyCollection<PvpSquareModel> squares, IPvpCardView cardView, DateTime updateTime,
            CancellationToken token, bool withAnimation = true)
        {
            // An empty or fully filtered collection gives an already completed task.
            return Task.WhenAll(
                squares
                    .Where(IsSuitable)
                    .Select(s => AnimateSquareAsync(s, cardView, withAnimation, token)));
        }

        #endregion

        protected abstract Task<IOperationResult<IPvpModifierView>> CreateModifierViewAsync(PvpSquareModel squareModel,
            CancellationToken token);

        protected abstract bool IsSuitable(PvpSquareModel squareModel);

        protected virtual async Task AnimateSquareAsync(PvpSquareModel squareModel, IPvpCardView cardView,
            bool withAnimation,
            CancellationToken token)
        {
            var result = await CreateModifierViewAsync(squareModel, token);

            // A view that arrives after cancellation is disposed instead of attached, so a
            // cancelled update leaves that square unchanged.
            if (result.IsCancelled || token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return;
            }

            SetModifier(squareModel, cardView, withAnimation, result.Result);
        }

        private static void SetModifier(PvpSquareModel squareModel, IPvpCardView cardView, bool withAnimation,
            IPvpModifierView modifierView)
        {
            // First throws InvalidOperationException if the card view has no square with this
            // index.
            var squareView = cardView.Squares.First(x => x.Index == squareModel.Index);

            if (withAnimation)
            {
                modifierView.StartAppearAnimation();
            }

            squareView.SetTextStyle(squareModel.Modifier.Type, squareModel.PreviousModifier.Type);
            squareView.SetModifier(modifierView);
        }
    }
}
