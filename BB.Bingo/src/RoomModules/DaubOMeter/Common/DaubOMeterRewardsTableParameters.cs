/*
 * Holds display settings for a daub-o-meter rewards table, all set once in the constructor.
 */
using Monosyne;

namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    internal class DaubOMeterRewardsTableParameters
    {
        /// <summary>
        /// The array reference is stored as given, so its elements can still change.
        /// </summary>
        public readonly Color[] TextOutLinesColors;
        public readonly Color TextColor;
        public readonly Size ContainerSize;
        public readonly Size RewardSize;

        public DaubOMeterRewardsTableParameters(Color[] textOutLinesColors, Color textColor, Size containerSize, Size rewardSize)
        {
            TextOutLinesColors = textOutLinesColors;
            TextColor = textColor;
            ContainerSize = containerSize;
            RewardSize = rewardSize;
        }
    }
}
