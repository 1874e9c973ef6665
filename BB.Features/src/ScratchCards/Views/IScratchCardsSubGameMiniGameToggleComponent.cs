/*
 * Flash scratch toggle: ConfigureToggle takes an isFlashScratch value that defaults to false,
 * FlashToggleChanged carries the new bool, and the toggle can be disabled or show a tooltip.
 */
using System;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsSubGameMiniGameToggleComponent
    {
        event Action<bool> FlashToggleChanged;
        
        bool IsFlashScratch { get; }
        void ConfigureToggle(bool isFlashScratch = false);
        void DisableToggle();
        void ShowTooltip();
    }
}
