/*
 * Plain settings holder for grid dimensions, round-map shift, fake daub duration and progress bar
 * item limit.
 */
namespace BB.Bingo.RoomModules.DynamicPattern.Common.Models
{
    internal class DynamicPatternRoundAssetConfigModel
    {
        public int animationMapDimension;
        public int roundMapDimension;
        public int dimensionsShift;
        public int fakeDaubDurationMs;
        public int cardProgressBarMaxItemsAmount;
    }
}
