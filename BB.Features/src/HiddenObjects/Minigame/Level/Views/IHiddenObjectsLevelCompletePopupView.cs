/*
 * Shareable level-complete popup that holds a level rewards component and a visible instant
 * rewards component, and shows the completed parts passed to SetCompletedParts.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Views
{
    using BB.Features.HiddenObjects.Common.Models;
    using BB.Features.Utils.Showing.Views;
    using BB.Features.Views.Components;

    internal interface IHiddenObjectsLevelCompletePopupView : IShareablePopupView
    {
        IRewardsComponent LevelRewardsComponent { get; }

        IVisibleRewardsComponent InstantRewardsComponent { get; }

        void SetCompletedParts(CompletedParts completedParts);
    }
}
