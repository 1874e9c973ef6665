/*
 * Inert purchase-bundle rack view: display methods do nothing, placeholder getters return null,
 * and its events are never raised here. It still tracks the current select-bundle view. That
 * starts as its own null view, becomes a real one through AddSelectBundlesView, which also takes
 * ownership, and goes back to the null one through RemoveSelectBundleView. WithModeSelector
 * ignores the selector and returns this view, so chained setup still works.
 */
using System;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    internal class NullPurchaseBundleRackView : NullContentViewBase, IPurchaseBundleRackView
    {
        /// <summary>
        /// Kept in a field as well as in SelectBundleRackView, so it can be restored after a
        /// removal and disposed even while another view is current.
        /// </summary>
        private readonly NullSelectBundleRackView _nullSelectBundleRackView = new NullSelectBundleRackView();

        public NullPurchaseBundleRackView()
        {
            SelectBundleRackView = _nullSelectBundleRackView;
            ModeSelectorCardDiscountComponent = new NullModeSelectorCardDiscountComponent();
        }

        public override void Dispose()
        {
            base.Dispose();
            // The null select view is never registered through AddOwnership, so it is disposed
            // here explicitly, after the base.
            _nullSelectBundleRackView.Dispose();
        }

        public event Action RoomInfoButtonClicked;
        public event Action<int> ModeIncreased;
        public event Action<int> ModeDecreased;
        public ModeProgressDataModel DataModel { get; set; }
        public ContainerNode OverCardSelectionHolder { get; }
        public ContainerNode UnderCardSelectionHolder { get; }
        public ContainerNode WaitRackContentHolder { get; }
        public ContainerNode BadgePlaceholder { get; }
        public ContainerNode SecondChanceBadgePlaceholder { get; }
        public ContainerNode BffDiscountWidgetPlaceholder { get; }
        public IModeSelectorCardDiscountComponent ModeSelectorCardDiscountComponent { get; private set; }
        public ISelectBundleRackView SelectBundleRackView { get; private set; }

        public override void SetContent(ContainerNode content)
        {
            base.SetContent(content);
            // Gives the null select view its own new ContainerNode built from content.Game,
            // instead of the rack's content node.
            _nullSelectBundleRackView.SetContent(new ContainerNode(content.Game, 0));
        }

        public void SetModesView()
        {
        }

        public void ShowButtons()
        {
        }

        public void HideButtons()
        {
        }

        public void SetHeaderText(string text)
        {
        }

        public void PlayUnlockModeAnimation(int modeIndex)
        {
        }

        public void SetBackgroundStyle(BackgroundStyleType style)
        {
        }

        public void SetPromoLabels(int[] modeIds)
        {
        }

        public void IncreaseModeAnimated(int modeIndex)
        {
        }

        public void DecreaseModeAnimated(int modeIndex)
        {
        }

        public void SetRibbonVisibility(bool isVisible)
        {
        }

        public void SetButtonTitlesVisibility(bool isVisible)
        {
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }

        public ContainerNode GetOverCardSelectionRackPlaceholder(int layer = 0)
        {
            // Returns null for every layer, so callers must handle null.
            return null;
        }

        public ContainerNode GetUnderCardSelectionRackPlaceholder(int layer = 0)
        {
            return null;
        }

        public IPurchaseBundleRackView WithModeSelector(IModeSelectorView modeSelectorView)
        {
            return this;
        }

        public void AddSelectBundlesView(ISelectBundleRackView rackView)
        {
            AddOwnership(rackView);
            SelectBundleRackView = rackView;
        }

        public void RemoveSelectBundleView(ISelectBundleRackView rackView)
        {
            RemoveOwnership(rackView);
            // Falls back to the null view whichever rackView is passed; it does not check that
            // rackView was the current one.
            SelectBundleRackView = _nullSelectBundleRackView;
        }
    }
}
