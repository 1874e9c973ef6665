/*
 * Output of the reel calculation that the indicator view consumes: reels currently rolling, digits
 * at rest, and an optional comma position. A null comma position means the comma is left
 * unchanged.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator.Models
{
    internal class BigWinJackpotIndicatorReelsModel
    {
        public readonly List<ReelModel> ActiveReelModels;
        public readonly List<ReelModel> InactiveReelModels;
        public float? CommaAnimationPosition;

        public BigWinJackpotIndicatorReelsModel()
        {
            ActiveReelModels = new List<ReelModel>();
            InactiveReelModels = new List<ReelModel>();
        }
    }
    
    internal class ReelModel
    {
        public readonly int Index;
        public readonly int Value;
        /// <summary>
        /// Fraction of the roll toward the next digit. The view shifts the digit node by this share
        /// of one digit height.
        /// </summary>
        public readonly float Progress;

        public ReelModel(int index, int value, float progress)
        {
            Index = index;
            Value = value;
            Progress = progress;
        }
    }
}
