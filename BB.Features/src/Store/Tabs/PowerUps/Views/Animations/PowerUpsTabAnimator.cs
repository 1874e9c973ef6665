/*
 * Plays power-up enrollment animations on the tab's balance view, optionally after a particle
 * animation on a featured tile. While an animation runs, a flag set by LockUpdateBalanceAnimation
 * makes further calls return at once; disposing the returned object clears the flag. Enrollment
 * builds one sequence per claimed power-up, starts each later by its index, and runs them all in
 * parallel on the frame pulse. Initialize must be called first, because it supplies the tab view
 * and the frame pulse.
 */
using BB.Features.PowerUps.Models;
using BB.Features.Store.Tiles.FeaturedSystem;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.Store.Tabs.PowerUps.Views.Animations
{
    internal class PowerUpsTabAnimator : IPowerUpsTabAnimator
    {
        /// <summary>
        /// Stagger between entries: the entry at index 2 starts after 2 × 50 = 100 ms.
        /// </summary>
        private const int DefaultDelayBetweenFlyAnimDurationMs = 50;
        /// <summary>
        /// Wait between starting the enrollment animation and writing the new amount into the
        /// balance view.
        /// </summary>
        private const int DefaultFlyTextAnimDurationMs = 1500;

        private IPowerUpsTabView _tabView;
        private IFramePulse _framePulse;

        private bool _isPlayingAnimation;

        public void Initialize(IPowerUpsTabView tabView, IFramePulse framePulse)
        {
            _tabView = tabView;
            _framePulse = framePulse;
        }

        public async Task PlayParticlesOnTileAndEnrollOnBalanceAnimationsAsync(IReadOnlyDictionary<PowerUpType, int> claimedPowerUps, IFeaturedSystemTileView featuredSystemTileView,
            ulong purchaseComponentId, IContentView particlesNode, CancellationToken token)
        {
            // An overlapping call is dropped, not queued, so its power-ups play no animation from
            // this call.
            if (_isPlayingAnimation)
            {
                return;
            }

            using (LockUpdateBalanceAnimation())
            {
                await _tabView.PowerUpsTileAnimator.PlayParticlesAsync(featuredSystemTileView, purchaseComponentId, particlesNode, token);

                // On cancellation, enrollment is skipped after the particles; the using block
                // still clears the playing flag.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                await PlayPowerUpsEnrollAnimationAsync(claimedPowerUps, token);
            }
        }

        public async Task PlayEnrollOnBalanceAnimationsAsync(IReadOnlyDictionary<PowerUpType, int> claimedPowerUps, CancellationToken token)
        {
            if (_isPlayingAnimation)
            {
                return;
            }

            using (LockUpdateBalanceAnimation())
            {
                await PlayPowerUpsEnrollAnimationAsync(claimedPowerUps, token);
            }
        }
        
        private async Task PlayPowerUpsEnrollAnimationAsync(IReadOnlyDictionary<PowerUpType, int> claimedPowerUps, CancellationToken token)
        {
            var intervalsList = new List<AbstractIntervalAction>();
            var index = 0;
            foreach (var claimedPowerUp in claimedPowerUps)
            {
                var powerUpType = claimedPowerUp.Key;
                var amount = claimedPowerUp.Value;

                // Each entry's index sets its start delay, so the entries begin in the
                // dictionary's enumeration order.
                intervalsList.Add(PlayEnrollmentAnim(index, powerUpType, amount));
                index++;
            }

            await new ParallelInterval(intervalsList).StartActionAsync(_framePulse, token)
                .WithFastCancellationSafe(token);
        }

        /// <summary>
        /// Trace for index 1 and amount 5: wait 50 ms, play the title animation, start the
        /// enrollment animation, wait 1500 ms, then update the amount view to 5, for about 1550 ms
        /// in total.
        /// </summary>
        private AbstractIntervalAction PlayEnrollmentAnim(int index, PowerUpType type, int amount)
        {
            return new SequenceInterval(
                new EmptyIntervalAction(index * DefaultDelayBetweenFlyAnimDurationMs),
                new FuncIntervalAction(() => { _tabView.PowerUpsBalanceView.PlayTitleAnimFor(type); }),
                new FuncIntervalAction(() => { _tabView.PowerUpsBalanceView.PlayEnrollmentAnim(type, amount); }),
                new EmptyIntervalAction(DefaultFlyTextAnimDurationMs),
                new FuncIntervalAction(() => { _tabView.PowerUpsBalanceView.UpdateAmountView(type, amount); })
            );
        }

        private IDisposable LockUpdateBalanceAnimation()
        {
            _isPlayingAnimation = true;
            // Because callers wrap this in using, the flag is reset even when an awaited animation
            // throws or is cancelled.
            return new DisposableSource(() => { _isPlayingAnimation = false; });
        }
    }
}
