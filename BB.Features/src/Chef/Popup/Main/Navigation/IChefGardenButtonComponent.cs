/*
 * Declares the garden button, which also serves as its tutorial view. It raises Clicked, updates
 * its status from three bools, and shows a new-seed tooltip for an unlocked category number.
 */
using System;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    internal interface IChefGardenButtonComponent : IChefGardenButtonTutorialView
    {
        event Action Clicked;
        
        void UpdateStatus(
            bool isReadyForCollecting,
            bool isReadyForWatering,
            bool shouldShowFirstSeedReadyForWateringTooltip);
        void ShowNewSeedTooltip(int unlockedCategory);
    }
}
