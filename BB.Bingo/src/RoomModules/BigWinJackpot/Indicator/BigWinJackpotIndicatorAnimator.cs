/*
 * Plays the jackpot indicator's roll-back from winValue to afterWinValue, one reel per digit. The
 * digits are reversed so reel index 0 is the ones place. Reel tasks start one after another at a
 * fixed delay and run at the same time. After a further delay the spin effects are hidden, the
 * comma is hidden and possibly shown again, and the method waits for every reel. Each reel plays a
 * queue of single steps back to the previous value, then a last step that lands on the new digit,
 * or on an empty node when the new number has fewer digits.
 */
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Models;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Views;
using BB.Utils;
using Monosyne;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator
{
    internal class BigWinJackpotIndicatorAnimator : IBigWinJackpotIndicatorAnimator
    {
        /// <summary>
        /// Values above three digits, 1000 and up, show a comma.
        /// </summary>
        private const int DigitNumbersBeforeComma = 3;
        private const float DelayMultiplierBeforeComma = 2.5f;

        public async Task RunWinAnimationAsync(IBigWinJackpotIndicatorView indicatorView,
                                               int winValue,
                                               int afterWinValue,
                                               BigWinJackpotIndicatorConfig config,
                                               CancellationToken token)
        {
            indicatorView.SetJackpotValue(winValue);

            // For winValue 1250 this gives '0','5','2','1', so index 0 is the ones digit.
            var oldValue = winValue.ToString().Reverse().ToArray();
            var oldValueLength = oldValue.Length;
            var newValue = afterWinValue.ToString().Reverse().ToArray();
            var newValueLength = newValue.Length;
            var reelAnimationsTasksMap = new Dictionary<int, Task>();
            for (var index = 0; index < oldValueLength; index++)
            {
                // Each reel task starts running here and is awaited only at the end. For 1250 to
                // 980, index 3 has no new digit and gets null.
                reelAnimationsTasksMap.Add(index, AnimateReelRollBackAsync(indicatorView, int.Parse(oldValue[index].ToString()),
                                                                           newValueLength > index ? int.Parse(newValue[index].ToString()) : (int?) null,
                                                                           index, config, token));
                indicatorView.ShowSpinAnimation(index);
                // This delay staggers the reels: each one starts ReelsRollBackDelayMs after the
                // previous one.
                await MonosyneTimer.WaitSafeAsync(config.ReelsRollBackDelayMs, indicatorView.FramePulse, token);
                if (token.IsCancellationRequested)
                {
                    // On cancellation, the spin effect is disabled on each reel started so far,
                    // and the running reel tasks are not awaited.
                    reelAnimationsTasksMap.Keys.ForEach(indicatorView.DisableSpinAnimation);
                    return;
                }
            }

            // Let them have been rotated a bit for better visuals
            await MonosyneTimer.WaitSafeAsync(config.StopSpinDelayMs - (reelAnimationsTasksMap.Count * config.ReelsRollBackDelayMs), indicatorView.FramePulse, token);
            if (token.IsCancellationRequested)
            {
                reelAnimationsTasksMap.Keys.ForEach(indicatorView.DisableSpinAnimation);
                return;
            }

            reelAnimationsTasksMap.Keys.ForEach(indicatorView.HideSpinAnimation);

            // The comma is hidden only when the old value had four or more digits.
            if (oldValueLength > DigitNumbersBeforeComma)
            {
                indicatorView.HideComma();
            }

            if (newValueLength > DigitNumbersBeforeComma)
            {
                // Some delay for nice visual effect
                await MonosyneTimer.WaitSafeAsync(config.RollBackTimeMs +
                                                  (DelayMultiplierBeforeComma * config.ReelsRollBackDelayMs) -
                                                  config.StopSpinDelayMs, indicatorView.FramePulse, token);
                if (token.IsCancellationRequested)
                {
                    // Returning here leaves the reel tasks running without awaiting them.
                    return;
                }

                await indicatorView.ShowCommaAsync(config.ReelsRollBackLastDigitAnimationRate, token);
            }

            await Task.WhenAll(reelAnimationsTasksMap.Values);
        }

        private static async Task AnimateReelRollBackAsync(IBigWinJackpotIndicatorView indicatorView,
                                                           int startValue,
                                                           int? endValue,
                                                           int index,
                                                           BigWinJackpotIndicatorConfig config,
                                                           CancellationToken token)
        {
            var animationQueue = new List<Func<Task>>();
            // spinTimeMs is used as a count of single steps. From 5 to 2 it is 10 + 5 - 2 - 1 =
            // 12. From 2 to 5 it is 6, which is raised to 16 below. With no end digit and a start
            // of 3 it is 13.
            var spinTimeMs = 10f;
            if (endValue.HasValue)
            {
                spinTimeMs += startValue - endValue.Value - 1;
            }
            else
            {
                spinTimeMs += startValue;
            }

            if (spinTimeMs <= 10f)
            {
                spinTimeMs += 10f;
            }

            // Reels that start later get less time, RollBackTimeMs minus their stagger, so they
            // roll faster and finish close together. For 12 steps, RollBackTimeMs 2000, index 1
            // and stagger 100: 12 / 1900 * 1000 ≈ 6.3.
            var rate = (spinTimeMs / (config.RollBackTimeMs - (index * config.ReelsRollBackDelayMs))) * 1000;
            for (var i = 0; i < spinTimeMs; i++)
            {
                animationQueue.Add(() => indicatorView.AnimateReelBackAsync(rate, index, ReelBackAnimationType.ToPreviousValue, token));
            }

            // The final step runs at the last-digit rate. ToEmptyNode clears a digit position that
            // the new number no longer has.
            if (endValue.HasValue)
            {
                animationQueue.Add(() => indicatorView.AnimateReelBackAsync(config.ReelsRollBackLastDigitAnimationRate,
                                                                            index, ReelBackAnimationType.ToPreviousValue, token));
            }
            else
            {
                animationQueue.Add(() => indicatorView.AnimateReelBackAsync(config.ReelsRollBackLastDigitAnimationRate,
                                                                            index, ReelBackAnimationType.ToEmptyNode, token));
            }

            foreach (var animation in animationQueue)
            {
                // Cancellation is checked before each step, so a reel stops after the step it is
                // playing.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                await animation.Invoke();
            }
        }
    }
}
