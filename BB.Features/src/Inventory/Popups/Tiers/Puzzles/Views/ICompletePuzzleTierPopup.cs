/*
 * A popup yielding bool and implementing ICancallable that raises OnContinueButtonPressed and
 * hosts the puzzle in a ContainerNode. It exposes separate rewards components for the completed
 * and next tiers plus a ShareChecked flag, and its setters take tier names, numbers, a narrative
 * view, and reward or recomplete states.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.Popups.Tiers.Puzzles.Views
{
    public interface ICompletePuzzleTierPopup : IContentViewWithResult<bool>, ICancallable
    {
        event Action OnContinueButtonPressed;
        ContainerNode PuzzleContainer { get; }
        IRewardsComponent RewardsComponentForCompletedTier { get; }
        IRewardsComponent RewardsComponentForNextTier { get; }
        bool ShareChecked { get; }
        void ShowRewardState();
        void SetNextTier(int tierNumber);
        void SetCompletedTierName(string tierName);
        void SetNextTierName(string tierName);
        void SetNarrative(IContentView narrative);
        void ShowRewardContainerForCompletedTier(int tierNumber);
        void SetRecompleteState();
    }
}
