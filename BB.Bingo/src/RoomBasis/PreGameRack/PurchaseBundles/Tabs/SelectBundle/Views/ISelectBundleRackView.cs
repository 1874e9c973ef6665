/*
 * Declares the bundle selection rack. It holds a data model and a settable discount model, and
 * exposes bundle views, card backs, bundle buttons and sun placeholders as read-only lists.
 * BundleClicked reports an index, the bundle model and its discount model. BundleReady reports
 * each view with its index, while AllBundlesReady and ViewsInitialized signal completion. Button
 * looks and price texts are set per button index, and all buttons can be shown, hidden, enabled or
 * disabled together.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;

using ContentSystem.Scenes;

using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

using IContentView = BB.Assets.IContentView;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views {
    internal interface ISelectBundleRackView : IContentView, IDisposableOwner {
        event Action<int, BundleModel, SelectCardBundleDiscountModel> BundleClicked;

        event Action<IBundleView, int> BundleReady;

        event Action AllBundlesReady;

        event Action ViewsInitialized;

        ISelectBundleRackCardDiscountComponent SelectBundleRackCardDiscount { get; }

        SelectCardDataModel DataModel { get; }

        SelectCardBundleDiscountsModel DiscountModel { get; set; }

        /// <summary>
        /// Reference to purchase rack bundles available to pick.
        /// </summary>
        IReadOnlyList<IBundleView> BundleViews { get; }

        /// <summary>
        /// Reference bundle backs for positionig and understanding what is the location of bundles
        /// </summary>
        IReadOnlyList<ContainerNode> Cards { get; }

        IReadOnlyList<ButtonNode> BundleButtons { get; }

        IReadOnlyList<ContainerNode> SunPlaceholders { get; }

        /// <summary>
        /// Plays the choose animation for one bundle index; the task can be cancelled through the
        /// token.
        /// </summary>
        Task PlayChooseBundleAnimationAsync(int bundleIndex, CancellationToken cancellationToken);

        void SetDataModel(SelectCardDataModel selectCardDataModel);

        /// <summary>
        /// Receives the bundle and chest view arrays together, with a flag that says whether the
        /// mode changed.
        /// </summary>
        void InitializeViews(bool isModeChanged, IBundleView[] bundlesViews, IContentView[] chestViews);

        /// <summary>
        /// Places one bundle view at the given bundle index.
        /// </summary>
        void SetBundleView(IBundleView bundleView, int bundleIndex);

        void ShowUpgradeAnimation();

        void ShowDowngradeAnimation();

        void EnableButtons();

        void DisableButtons();

        void SetDefaultButtonState(int buttonIndex);

        void SetFreeRoundButtonState(int buttonIndex);

        void SetFreeRoundLabelButtonState(int buttonIndex);

        void SetSaleButtonState(int buttonIndex);

        /// <summary>
        /// Sets both the old and the new price text for the button at the given index.
        /// </summary>
        void SetButtonsText(string oldPrice, string newPrice, int buttonIndex);

        void HideAllButtons();

        void ShowAllButtons();

        void Reset();
    }
}
