/*
 * Shared flow for powerups that act on card squares. UpdateAsync picks the squares a subclass
 * accepts, finds the powerup's slot and charges it. It then plays the slot icon's use animation
 * and flies one modifier view from the icon to each chosen square in parallel. Subclasses supply
 * the square filter, the slot lookup, the charge and the modifier view factory, and may hook in
 * after all squares are done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Updaters;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Updaters
{
    internal abstract class PvpPowerupUpdaterBase : IPvpCardUpdater
    {
        private readonly IPvpPowerupFlyAnimator _flyAnimator;
        private readonly IPvpPowerupsComponent _powerupsComponent;

        protected PvpPowerupUpdaterBase(IPvpPowerupFlyAnimator flyAnimator,
            IPvpPowerupsComponent powerupsComponent)
        {
            _flyAnimator = flyAnimator;
            _powerupsComponent = powerupsComponent;
        }

        public async Task UpdateAsync(IReadOnlyCollection<PvpSquareModel> squares, IPvpCardView cardView,
            DateTime updateTime, CancellationToken token, bool withAnimation = true)
        {
            var suitableSquares = squares.Where(IsSuitable).ToArray();
            // Nothing is charged or animated when no square qualifies or the powerup is not in the
            // list.
            if (!suitableSquares.Any() || !TryGetPowerupIndex(out var powerupIndex))
            {
                return;
            }

            // The model is charged before any animation, so a later cancellation does not undo the
            // charge.
            UsePowerup(powerupIndex, updateTime);
            var iconView = _powerupsComponent.GetPowerupIcon(powerupIndex);
            await iconView.UseAsync(token);
            // On cancellation AfterPowerupApplied is skipped.
            if (token.IsCancellationRequested) return;

            // Each square's position in the filtered list is passed as order, so the animator can
            // tell the flights apart. AfterPowerupApplied waits for every one of them.
            await Task.WhenAll(suitableSquares.Select(
                (square, order) => AnimateSquareAsync(square, cardView, iconView.AnimationNode, order, token)));
            AfterPowerupApplied();
        }

        protected abstract bool IsSuitable(PvpSquareModel square);
        
        protected abstract bool TryGetPowerupIndex(out int index);

        protected abstract void UsePowerup(int index, DateTime usageTime);

        protected abstract Task<IOperationResult<IPvpFlyPowerupModifierView>>
            CreateFlyModifierViewAsync(CancellationToken token);

        protected virtual void AfterPowerupApplied()
        {
        }

        protected virtual async Task AnimateSquareAsync(PvpSquareModel squareModel, IPvpCardView cardView,
            AbstractNode iconNode, int order, CancellationToken token)
        {
            // First throws if the card view has no square with this index.
            var squareComponent = cardView.Squares.First(sq => sq.Index == squareModel.Index);

            var modifierViewResult = await CreateFlyModifierViewAsync(token);
            // A view that finished loading after cancellation is disposed here instead of being
            // animated.
            if (modifierViewResult.IsCancelled || token.IsCancellationRequested)
            {
                modifierViewResult.DisposeIfCompleted();
                return;
            }

            var modifierView = modifierViewResult.Result;
            await _flyAnimator.AnimateAsync(squareModel, iconNode, modifierView, squareComponent,
                order, token);
        }
    }
    
}
