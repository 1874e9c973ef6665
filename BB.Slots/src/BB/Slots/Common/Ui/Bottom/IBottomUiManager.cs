/*
 * Reads and writes the bottom UI state of an apparatus. CopyActualBottomUiState returns a
 * BottomUiState for that apparatus, and UpdateBottomUiState applies a given state to it.
 */
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Bottom.States;

namespace BB.Slots.Common.Ui.Bottom
{
    internal interface IBottomUiManager
    {
        BottomUiState CopyActualBottomUiState(IApparatus apparatus);
        void UpdateBottomUiState(IApparatus apparatus, BottomUiState state);
    }
}
