/*
 * Reads and writes the top UI state of an apparatus. CopyActualTopUiState returns a TopUiState,
 * and UpdateTopUiState applies a given one.
 */
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Top.States;

namespace BB.Slots.Common.Ui.Top
{
    internal interface ITopUiManager
    {
        TopUiState CopyActualTopUiState(IApparatus apparatus);
        void UpdateTopUiState(IApparatus apparatus, TopUiState state);
    }
}
