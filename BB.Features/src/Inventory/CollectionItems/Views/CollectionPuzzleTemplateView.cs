/*
 * Assembles a puzzle-style collection item template from one scene root. It combines a
 * CollectionItemComponent for the remotely loaded art, a GiftComponent for the gift marker, and
 * the root itself, exposed together through Views with draw orders 1, 2 and 3. SetConfigOptions
 * should be called before SetData, since the option flags decide placeholder visibility, gift
 * state, click handling and amount display. When the remote item view finishes loading, an amount
 * view is created through the factory and attached, and the hard-to-get marker is shown if needed.
 * SetSize scales all three nodes by one shared factor.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views.CollectionItemComponents;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Inventory.CollectionItems.Views
{
    public sealed class CollectionPuzzleTemplateView : UiControl, ICollectionItemTemplateView
    {
        /// <summary>
        /// The root draws above the item (1) and gift (2) components.
        /// </summary>
        private const int DrawOrder = 3;

        private readonly ICollectionItemViewFactory _collectionItemViewFactory;
        private readonly ButtonNode _collectionsButton;
        private readonly CollectionItemComponent _itemComponent;
        private readonly GiftComponent _giftComponent;
        /// <summary>
        /// Holds item, gift and root in that order; SetSize applies the same scale to each entry.
        /// </summary>
        private readonly AbstractNode[] _views;

        private CollectionItemViewOptions _config;
        private CollectionItemViewModel _viewModel;
        private ICollectionItemAmountView _amountView;

        #region properties

        public IReadOnlyList<GameComponent> Views => _views;
        public Size ItemSize { get; private set; }

        /// <summary>
        /// Recomputed on every read from the item component's current bounding rect, so it tracks
        /// later changes to that node.
        /// </summary>
        public Size CollectionItemSize
        {
            get
            {
                var rect = _itemComponent.View.BoundingRect;
                return rect.Size();
            }
        }

        private bool IsItemAmountMustBeShown => (_config & CollectionItemViewOptions.Amount) != 0;
        private bool CanOverviewItem => (_config & CollectionItemViewOptions.OverviewActive) != 0;

        #endregion properties

        public CollectionPuzzleTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IRemoteResourceLoader remoteResourceLoader, ICollectionItemViewFactory collectionItemViewFactory)
            : base(rootNode, contentManager)
        {
            _collectionItemViewFactory = collectionItemViewFactory;
            _collectionsButton = rootNode.FindByIdAndVerify<ButtonNode>("collections_button");

            _itemComponent = new CollectionItemComponent(rootNode, remoteResourceLoader);
            _itemComponent.CollectionViewLoaded += OnCollectionItemViewLoaded;

            _giftComponent = new GiftComponent(rootNode);

            rootNode.DrawOrder = DrawOrder;

            _views = new AbstractNode[] {_itemComponent.View, _giftComponent.View, rootNode};
        }

        #region API

        /// <summary>
        /// The model is stored first because OnCollectionItemViewLoaded reads _viewModel when the
        /// remote view finishes loading.
        /// </summary>
        public void SetData(CollectionItemViewModel model, int tag = 0)
        {
            _viewModel = model;
            _itemComponent.SetData(model);
            _giftComponent.SetData(model);
            SetDataInternal(model);
        }

        public void SetCollectionItem(IContentView itemView)
        {
            _itemComponent.SetCollectionItem(itemView);
        }

        public void SetSize(int width, int height)
        {
            ItemSize = new Size(width, height);

            const StretchMode mode = StretchMode.Uniform;
            const StretchDirection direction = StretchDirection.Both;

            var itemRect = ItemSize.ToSizeF();
            // The scale compares the requested size with the content's bounding size, using a
            // uniform stretch in both directions, so width and height are scaled by the same
            // factor.
            var collectionItemSize = Content.BoundingRect.Size().ToSizeF();

            var scale = Stretch.CalculateScale(mode,
                                               direction,
                                               ref itemRect,
                                               ref collectionItemSize);

            // Every node gets the same scale, which keeps the detached item and gift nodes matched
            // to the root.
            foreach (var view in _views) {
                view.TransformModel.Scale = scale;
            }
        }

        public void SetConfigOptions(CollectionItemViewOptions config)
        {
            _config = config;
            _itemComponent.SetConfigOptions(config);
            _giftComponent.SetConfigOptions(config);
        }

        /// <summary>
        /// Before the remote view has loaded, or when the Amount flag was off at load time, there
        /// is no amount view, and an already completed task is returned so callers can still await.
        /// </summary>
        public Task ShowAmountAnimationAsync(CancellationToken token)
        {
            if (_amountView == null) {
                return Task.CompletedTask;
            }

            return _amountView.ShowAmountAnimationAsync(token);
        }

        #endregion API

        protected override void OnDispose()
        {
            _itemComponent.CollectionViewLoaded -= OnCollectionItemViewLoaded;
            _itemComponent.Dispose();
            _giftComponent.Dispose();
            base.OnDispose();
        }

        private void SetDataInternal(CollectionItemViewModel viewModel)
        {
            // Unsubscribing first stops repeated SetData calls from stacking handlers; the handler
            // is attached again only when OverviewActive is set.
            _collectionsButton.Clicked -= OnClicked;
            if (CanOverviewItem) {
                _collectionsButton.Clicked += OnClicked;
            }

            // These two flags are reset to false on the model itself once it reaches this view, so
            // any other view reading the same model sees them cleared.
            if (viewModel.IsForceBlink) {
                viewModel.IsForceBlink = false;
            }

            if (viewModel.IsJustFirstlyCollected) {
                viewModel.IsJustFirstlyCollected = false;
            }

            // Until the remote view loads, _amountView is null and this does nothing; the load
            // callback fills the amount later.
            if (IsItemAmountMustBeShown) {
                UpdateAmountView(viewModel);
            }
        }

        /// <summary>
        /// A new amount view is created on each load while the Amount flag is set. The method
        /// relies on SetData having stored _viewModel beforehand.
        /// </summary>
        private void OnCollectionItemViewLoaded(ICollectionItemView collectionItemView)
        {
            if (IsItemAmountMustBeShown) {
                _amountView = _collectionItemViewFactory.CreateAmountView(_viewModel.IsHardToGet());
                UpdateAmountView(_viewModel);

                collectionItemView.SetAmountView(_amountView);
            }

            if (_viewModel.IsHardToGet()) {
                collectionItemView.ShowHardToGet();
            }
        }

        private void UpdateAmountView(CollectionItemViewModel viewModel)
        {
            if (_amountView == null) {
                return;
            }

            _amountView.SetAmount((int) viewModel.ItemAmount);
            // The counter is visible only when the amount is positive and the model allows it. For
            // example, an amount of 0 stays hidden even when IsAmountVisible is true.
            _amountView.SetViewState(viewModel.ItemAmount > 0 && viewModel.IsAmountVisible);
        }

        private void OnClicked()
        {
            // Clicks go to the model most recently passed to SetData.
            _viewModel.DoClick();
        }
    }
}
