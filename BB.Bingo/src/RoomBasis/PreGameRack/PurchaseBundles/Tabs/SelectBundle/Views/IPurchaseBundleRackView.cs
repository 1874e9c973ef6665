namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views {
    using System;

    using BB.Assets;
    using BB.Bingo.RoomBasis.PreGameRack.Common;
    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;

    using ContentSystem.Scenes;

    using Monosyne.Scene.V3;

    /// <summary>
    /// The bundle selection rack: mode selector, bundle list, placeholders for overlays and badges,
    /// and the background style.
    /// </summary>
    internal interface IPurchaseBundleRackView : IContentView, IDisposableOwner {
        /// <summary>
        /// ModeIncreased and ModeDecreased carry the new mode index.
        /// </summary>
        event Action RoomInfoButtonClicked;
        event Action<int> ModeIncreased;
        event Action<int> ModeDecreased;

        /// <summary>
        /// Gets the overlay holder. Holder for the over items on the selection rack.
        /// </summary>
        /// <value>The overlay holder.</value>
        ContainerNode OverCardSelectionHolder { get; }

        /// <summary>
        /// Gets the wait rack content holder. Holder for the wait by others waiting content.
        /// </summary>
        /// <value>The wait rack content holder.</value>
        ContainerNode WaitRackContentHolder { get; }

        /// <summary>
        /// BadgePlaceholder and SecondChanceBadgePlaceholder hold separate badges.
        /// </summary>
        ContainerNode BadgePlaceholder { get; }

        ContainerNode SecondChanceBadgePlaceholder { get; }

        /// <summary>
        /// Holder for items drawn under the card selection.
        /// </summary>
        ContainerNode UnderCardSelectionHolder { get; }

        /// <summary>
        /// Widget placeholder for BFF Discount Period widget. Is not removed, has no logic related to wait rack content
        /// </summary>
        ContainerNode BffDiscountWidgetPlaceholder { get; }

        IModeSelectorCardDiscountComponent ModeSelectorCardDiscountComponent { get; }

        ISelectBundleRackView SelectBundleRackView { get; }

        /// <summary>
        /// Gets or sets the data model (3 bundles view with CCP buttons, actual for CCP mode and 4 cards progress view).
        /// </summary>
        /// <value>The data model.</value>
        ModeProgressDataModel DataModel { get; set; }

        void SetModesView();

        void ShowButtons();

        void HideButtons();

        void SetHeaderText(string text);

        void PlayUnlockModeAnimation(int modeIndex);

        void SetBackgroundStyle(BackgroundStyleType style);

        void SetPromoLabels(int[] modeIds);

        void IncreaseModeAnimated(int modeIndex);

        void DecreaseModeAnimated(int modeIndex);

        void SetRibbonVisibility(bool isVisible);

        void SetButtonTitlesVisibility(bool isVisible);

        /// <summary>
        /// The layer picks one of several stacked holders; 0 is the default.
        /// </summary>
        ContainerNode GetOverCardSelectionRackPlaceholder(int layer = 0);

        ContainerNode GetUnderCardSelectionRackPlaceholder(int layer = 0);

        /// <summary>
        /// Returns the rack itself so setup calls can chain.
        /// </summary>
        IPurchaseBundleRackView WithModeSelector(IModeSelectorView modeSelectorView);

        /// <summary>
        /// Each Add needs a matching Remove when the rack is torn down.
        /// </summary>
        void AddSelectBundlesView(ISelectBundleRackView rackView);

        void RemoveSelectBundleView(ISelectBundleRackView rackView);

        void Show();

        void Hide();
    }
}
