/*
 * Holds a named skin's display settings: whether the collected-squares bar is enabled, the
 * required finish squares and the progress bar's item limit.
 */
namespace BB.Bingo.RoomModules.DynamicPattern.Common.Models
{
    internal class DynamicPatternInfoModel
    {
        public readonly string SkinName;
        public bool CollectedSquaresBarEnabled;
        public int FinishSquaresRequired;
        public int CardProgressBarMaxItemsAmount;

        public DynamicPatternInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
