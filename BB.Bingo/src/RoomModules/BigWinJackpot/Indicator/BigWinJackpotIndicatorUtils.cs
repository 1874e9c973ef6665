/*
 * Turns a fractional jackpot counter into per-digit reel positions for a rolling-digit display.
 * The integer part is the value being left and the fraction is how far the roll to the next
 * integer has gone. Each reel further left starts its roll reelsDelta later. Reels still finishing
 * the previous step's carry are added as well, digits at rest fill the inactive list, and a comma
 * position follows the thousands reel.
 */
using System.Linq;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Models;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator
{
    internal static class BigWinJackpotIndicatorUtils
    {
        private const int DigitNumbersBeforeComma = 3;

        public static BigWinJackpotIndicatorReelsModel CalculateReelsModels(float value, int initialValue, float reelsDelta)
        {
            var iterations = (int) value;
            var revertedIterations = iterations - 1;
            var commaAnimationIterations = iterations;
            var progress = value - iterations;
            var revertedReelCount = iterations + 1;

            var reelIndex = 0;
            var reelsModel = new BigWinJackpotIndicatorReelsModel();

            // Walks the digits of n and n+1 from the right while they differ, which gives the
            // reels that a carry reaches. For 199.35 with delta 0.1 this produces reel 0 (9,
            // 0.35), reel 1 (9, 0.25) and reel 2 (1, 0.15).
            while (iterations % 10 != revertedReelCount % 10)
            {
                if (progress >= reelsDelta * reelIndex)
                {
                    reelsModel.ActiveReelModels.Add(new ReelModel(reelIndex, iterations % 10, progress - reelsDelta * reelIndex));
                }

                iterations /= 10;
                revertedReelCount /= 10;
                reelIndex++;
            }
            
            // If the integer part is at or below initialValue, there is no earlier step to finish.
            // The comma position then stays null and the view leaves the comma alone.
            if (initialValue > revertedIterations)
            {
                reelsModel = SetInactiveReels(reelsModel, (int) value);
                return reelsModel;
            }

            revertedIterations /= 10;
            commaAnimationIterations /= 10;

            reelIndex = 1;
            // Adds reels that the previous step (n-1 to n) rolled and that started late enough to
            // still be mid-roll. This progress test is the complement of the one above, so an
            // index gets at most one active model. For 200.05 this adds reel 1 (9, 0.95) and reel
            // 2 (1, 0.85).
            while (revertedIterations % 10 != commaAnimationIterations % 10)
            {
                if (progress < reelsDelta * reelIndex)
                {
                    reelsModel.ActiveReelModels.Add(new ReelModel(reelIndex, revertedIterations % 10, 1f - reelsDelta * reelIndex + progress));
                }
                
                revertedIterations /= 10;
                commaAnimationIterations /= 10;
                reelIndex++;
            }

            // Up to 1000 the comma tracks the thousands reel and leads it by half a delta: 999.5
            // gives reel 3 a progress of 0.2 and the comma 0.25. With no thousands reel rolling,
            // the comma stays hidden at 0.
            if ((int) value <= 1000)
            {
                var reelModel = reelsModel.ActiveReelModels.FirstOrDefault(x => x.Index == DigitNumbersBeforeComma);
                if (reelModel != null)
                {
                    reelsModel.CommaAnimationPosition = System.Math.Min(1f, reelModel.Progress + reelsDelta * 0.5f);
                }
                else
                {
                    reelsModel.CommaAnimationPosition = 0f;
                }
            }
            else
            {
                reelsModel.CommaAnimationPosition = 1f;
            }
            
            reelsModel = SetInactiveReels(reelsModel, (int) value);
            return reelsModel;
        }
        
        /// <summary>
        /// Adds every digit of value that is not already active, at rest. For value 0 the loop does
        /// not run, so no inactive reels are produced.
        /// </summary>
        private static BigWinJackpotIndicatorReelsModel SetInactiveReels(BigWinJackpotIndicatorReelsModel model, int value)
        {
            var currentValue = value;
            var index = 0;
            while (currentValue != 0)
            {
                if (model.ActiveReelModels.All(x => x.Index != index))
                {
                    model.InactiveReelModels.Add(new ReelModel(index, currentValue % 10, 0));
                }
                
                currentValue /= 10;
                index++;
            }

            return model;
        }
    }
}
