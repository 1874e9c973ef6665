/*
 * Inert select-bundle rack view, used by the null purchase-bundle rack view. Every command does
 * nothing, the async methods return an already completed task, and the data model and all node and
 * bundle lists return null. Its events start with empty delegates and are never raised here, so
 * subscribing is harmless. DiscountModel is the only stored value and keeps whatever is assigned.
 * Each instance holds its own null card discount component, whose glow getters yield zero-length
 * actions.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    internal class NullSelectBundleRackView : NullContentViewBase, ISelectBundleRackView
    {
        private readonly ISelectBundleRackCardDiscountComponent _nullSelectBundleRackCardDiscountComponent = 
            new NullSelectBundleRackCardDiscountComponent();
        
        public ISelectBundleRackCardDiscountComponent SelectBundleRackCardDiscount 
            => _nullSelectBundleRackCardDiscountComponent;

        public event Action<int, BundleModel, SelectCardBundleDiscountModel> BundleClicked = (a, b, c) => { };
        public event Action<IBundleView, int> BundleReady = (a, b) => { };
        public event Action AllBundlesReady = () => { };
        public event Action ViewsInitialized = () => { };
        /// <summary>
        /// This and the list properties below return null, not empty lists, so callers must check
        /// before iterating.
        /// </summary>
        public SelectCardDataModel DataModel => null;
        public SelectCardBundleDiscountsModel DiscountModel { get; set; }
        public IReadOnlyList<IBundleView> BundleViews => null;
        public IReadOnlyList<ContainerNode> Cards => null;
        public IReadOnlyList<ButtonNode> BundleButtons => null;
        public IReadOnlyList<ContainerNode> SunPlaceholders => null;

        /// <summary>
        /// Completes at once and ignores both the bundle index and the token, even one already
        /// cancelled.
        /// </summary>
        public Task PlayChooseBundleAnimationAsync(int bundleIndex, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public void SetDataModel(SelectCardDataModel selectCardDataModel)
        {
        }

        public void InitializeViews(bool isModeChanged, IBundleView[] bundlesViews, IContentView[] chestViews)
        {
        }

        public void SetBundleView(IBundleView bundleView, int bundleIndex)
        {
        }

        public void ShowUpgradeAnimation()
        {
        }

        public void ShowDowngradeAnimation()
        {
        }

        public void EnableButtons()
        {
        }

        public void DisableButtons()
        {
        }

        public void SetDefaultButtonState(int buttonIndex)
        {
        }

        public void SetFreeRoundButtonState(int buttonIndex)
        {
        }

        public void SetFreeRoundLabelButtonState(int buttonIndex)
        {
        }

        public void SetSaleButtonState(int buttonIndex)
        {
        }

        public void SetGlowShowState(int buttonIndex)
        {
        }

        public void SetGlowHideState(int buttonIndex)
        {
        }

        public void SetButtonsText(string oldPrice, string newPrice, int buttonIndex)
        {
        }

        public void HideAllButtons()
        {
        }

        public void ShowAllButtons()
        {
        }

        /// <summary>
        /// Completes at once without looking at the token.
        /// </summary>
        public Task UpdateGlowAnimationsAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public void UpdateGlowAnimations()
        {
        }

        public void Reset()
        {
        }
    }
}
