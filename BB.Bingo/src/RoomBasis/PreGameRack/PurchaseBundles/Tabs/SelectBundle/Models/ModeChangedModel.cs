/*
 * Immutable record of a mode selection: the mode, its current index and its previous index. The
 * two factories mark the two cases: a real change carries both indices, and an update in place
 * stores -1 as the previous index.
 */
using BB.Bingo.RoomBasis.Bff.Common.Models;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Models
{
    internal class ModeChangedModel
    {
        public readonly ModeModel Mode;
        public readonly int PreviousModeIndex;
        public readonly int CurrentModeIndex;
        
        /// <summary>
        /// The constructor takes the current index before the previous one.
        /// </summary>
        private ModeChangedModel(ModeModel mode, int currentModeIndex, int previousModeIndex)
        {
            Mode = mode;
            PreviousModeIndex = previousModeIndex;
            CurrentModeIndex = currentModeIndex;
        }

        public static ModeChangedModel GetModeChanged(ModeModel mode, int currentModeIndex, int previousModeIndex)
        {
            return new ModeChangedModel(mode, currentModeIndex, previousModeIndex);
        }

        public static ModeChangedModel GetModeUpdated(ModeModel mode, int currentModeIndex)
        {
            return new ModeChangedModel(mode, currentModeIndex, -1);
        }
    }
}
