namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views {
    using System;
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;

    using ContentSystem.Scenes;

    /// <summary>
    /// Lets the player step through the play modes; each event carries the new mode index.
    /// </summary>
    public interface IModeSelectorView : IContentView, IDisposableOwner {
        /// <summary>
        /// Occurs when mode is increased or decreased.
        /// </summary>
        event Action<int> ModeIncreased;

        /// <summary>
        /// Carries the new mode index, like ModeIncreased.
        /// </summary>
        event Action<int> ModeDecreased;

        IModeSelectorButtonComponent IncreaseButton { get; }

        IModeSelectorButtonComponent DecreaseButton { get; }

        IModeSelectorCardDiscountComponent CardDiscountComponent { get; }

        /// <summary>
        /// Sets the data model (4 cards progress view).
        /// </summary>
        /// <param name="model">The model.</param>
        void SetDataModel(ModeProgressDataModel model);

        /// <summary>
        /// Sets the modes view.
        /// </summary>
        void SetModesView();

        /// <summary>
        /// Shows the buttons.
        /// </summary>
        void ShowButtons();

        /// <summary>
        /// Hides the buttons.
        /// </summary>
        void HideButtons();

        /// <summary>
        /// Plays the unlock mode animation.
        /// </summary>
        /// <param name="modeIndex">Index of the mode.</param>
        void PlayUnlockModeAnimation(int modeIndex);

        /// <summary>
        /// Sets the promo labels.
        /// </summary>
        /// <param name="modesIdsWithPromo">The array of indices of rack's buy boosters progress bar promo indicators.</param>
        void SetPromoLabels(int[] modesIdsWithPromo);

        /// <summary>
        /// Increases the mode to bundle with index.
        /// </summary>
        /// <param name="modeIndex">Index of the mode.</param>
        void IncreaseModeTo(int modeIndex);

        /// <summary>
        /// Decreases the mode to bundle with index.
        /// </summary>
        /// <param name="modeIndex">Index of the mode.</param>
        void DecreaseModeTo(int modeIndex);

        /// <summary>
        /// Shows the content.
        /// </summary>
        void ShowContent();

        /// <summary>
        /// Awaitable versions of IncreaseModeTo and DecreaseModeTo, so callers can sequence after
        /// the mode change animation.
        /// </summary>
        Task IncreaseModeToAsync(int modeIndex);

        Task DecreaseModeToAsync(int modeIndex);
    }
}
