/*
 * Declares the tutorial rack view: a Try Now click event, a mode selector set along with a mode
 * count, steps shown asynchronously and hidden by id, header text, mode stepping, and a puzzle
 * collection mode.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Views {
    using System;
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;

    using ContentSystem.Scenes;

    internal interface ITutorialRackView : IContentView, IDisposableOwner {
        event Action TryNowClicked;

        IModeSelectorView ModeSelector { get; }

        void SetModeSelector(IModeSelectorView view, int modesCount);

        void ShowModeSelector();

        Task ShowStepAsync(int stepId);

        void HideStep(int stepId);

        void SetHeaderText(string headerText);

        void DecreaseMode();

        void IncreaseMode();

        void DisableProgressButtons();

        /// <summary>
        /// Animates the progress down to the given value and returns a task for the animation.
        /// </summary>
        Task DecreaseProgressAnimationAsync(int toValue);

        void SetPuzzleCollectionMode();
    }
}
