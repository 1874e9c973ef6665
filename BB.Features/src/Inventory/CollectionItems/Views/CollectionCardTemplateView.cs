/*
 * Lays out one collection card in a grid and drives its visual states from a
 * CollectionItemViewModel. The constructor finds the card's nodes by id. It then pulls the
 * background colour-correction node out of the button, keeping its position, and gives it draw
 * order 0 against the root's 3. Views exposes that node, the item and gift component views and the
 * root so the caller can place all four. SetConfigOptions should come before SetData, because
 * SetDataInternal reads the option flags to decide click wiring and the amount badge. SetSize
 * scales all four nodes by one factor so they stay aligned.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views.CollectionItemComponents;
using BB.Features.Models.Collections;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems.Views
{
    public sealed class CollectionCardTemplateView : UiControl, ICollectionItemTemplateView, IDataView<CollectionItemViewModel>
    {
        /// <summary>
        /// Draw order for the card root; the detached background uses CorrectionNodeDrawOrder so it
        /// sorts before the root.
        /// </summary>
        private const int DrawOrder = 3;
        private const int CorrectionNodeDrawOrder = 0;

        public IReadOnlyList<GameComponent> Views => _views;

        public Size ItemSize { private set; get; }

        /// <summary>
        /// Size of the item component's own view, which can differ from ItemSize, the slot size
        /// given to SetSize.
        /// </summary>
        public Size CollectionItemSize => _itemComponent.View.BoundingRect.Size();

        private readonly ButtonNode _collectionsButton;
        private readonly ColorCorrectionNode _backgroundCorrectionNode;
        private readonly ControlNode _amountControl;
        private readonly ControlNode _amountBackground;
        private readonly BitmapTextNode _textCollectionsAmount;
        private readonly CollectionItemComponent _itemComponent;
        private readonly GiftComponent _giftComponent;
        /// <summary>
        /// Holds the detached background, item view, gift view and root, in that order; SetSize
        /// scales each of them.
        /// </summary>
        private readonly AbstractNode[] _views;

        private CollectionItemViewOptions _config;
        private CollectionItemViewModel _viewModel;

        public CollectionCardTemplateView(ContainerNode rootNode,
                                          IHierarchicContentManager contentManager,
                                          IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager)
        {
            _itemComponent = new CollectionItemComponent(rootNode, remoteResourceLoader);
            _giftComponent = new GiftComponent(rootNode);

            _collectionsButton = rootNode.FindByIdAndVerify<ButtonNode>("collections_button");
            _amountControl = _collectionsButton.FindByIdAndVerify<ControlNode>("amount_cont");
            _amountBackground = _amountControl.FindByIdAndVerify<ControlNode>("bg");
            _textCollectionsAmount = _amountControl.FindByIdAndVerify<BitmapTextNode>("text_colletions_amount");
            _backgroundCorrectionNode = _collectionsButton.FindByIdAndVerify<ColorCorrectionNode>("bg");

            // Detached from the button, so it is disposed explicitly in OnDispose.
            _backgroundCorrectionNode.RemoveFromParentSavingPosition();
            _backgroundCorrectionNode.DrawOrder = CorrectionNodeDrawOrder;

            rootNode.DrawOrder = DrawOrder;

            _views = new AbstractNode[] { _backgroundCorrectionNode, _itemComponent.View, _giftComponent.View, rootNode };
        }

        private bool IsItemAmountMustBeShown => (_config & CollectionItemViewOptions.Amount) != 0;
        private bool CanOverviewItem => (_config & CollectionItemViewOptions.OverviewActive) != 0;

        /// <summary>
        /// Stores the model for OnClicked, forwards it to both components, then applies this card's
        /// own badge, background and animations.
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

        /// <summary>
        /// Computes one scale from the requested slot size against the root content's current
        /// bounds, and applies it to every node in _views so the detached background matches the
        /// card.
        /// </summary>
        public void SetSize(int width, int height)
        {
            ItemSize = new Size(width, height);

            var dstSizeF = new SizeF(ItemSize);
            var srcSize = Content.BoundingRect.Size();
            var srcSizeF = new SizeF(srcSize);
            var scaleType = StretchMode.Best;
            var direction = StretchDirection.ByMin;
            var scale = Stretch.CalculateScale(scaleType, direction, ref dstSizeF, ref srcSizeF);

            foreach (var view in _views)
            {
                view.TransformModel.Scale = scale;
            }
        }

        /// <summary>
        /// Set before SetData, since the Amount and OverviewActive flags are read when the data is
        /// applied.
        /// </summary>
        public void SetConfigOptions(CollectionItemViewOptions config)
        {
            _config = config;

            _itemComponent.SetConfigOptions(config);
            _giftComponent.SetConfigOptions(config);
        }

        /// <summary>
        /// Resolves at once when the Amount option is off, so callers can await it without checking
        /// the flag.
        /// </summary>
        public Task ShowAmountAnimationAsync(CancellationToken token)
        {
            return IsItemAmountMustBeShown
                ? _amountControl.ToStateAsync("show_anim", token)
                : Task.CompletedTask;
        }

        /// <summary>
        /// Disposes the components and the detached background node before the base disposal.
        /// </summary>
        protected override void OnDispose()
        {
            _itemComponent.Dispose();
            _giftComponent.Dispose();
            _backgroundCorrectionNode.Dispose();

            base.OnDispose();
        }

        private void SetDataInternal(CollectionItemViewModel viewModel)
        {
            // Removing first keeps repeated SetData calls from stacking handlers, and leaves the
            // button inert when overview is off.
            _collectionsButton.Clicked -= OnClicked;

            if (CanOverviewItem)
            {
                _collectionsButton.Clicked += OnClicked;
            }

            // With the Amount option off, the badge's text and state are left untouched.
            if (IsItemAmountMustBeShown)
            {
                SetItemsAmount(viewModel);
                SetItemsAmountViewState(viewModel);
            }

            // Baked backgrounds skip the button state change entirely.
            if (!viewModel.IsBakedBackground)
            {
                SetBackground(viewModel.ItemGiftType, CanOverviewItem);
            }

            if (viewModel.IsForceBlink)
            {
                PlayBlinkAnimation();
                // Flags are cleared after playing, so a later SetData with the same model does not
                // replay the blink or the highlight.
                viewModel.IsForceBlink = false;
            }

            if (viewModel.IsJustFirstlyCollected)
            {
                PlayHighlightAnimation(viewModel.ItemGiftType);
                viewModel.IsJustFirstlyCollected = false;
            }
        }

        private void SetItemsAmount(CollectionItemViewModel viewModel)
        {
            var amount = viewModel.ItemAmount;

            // For an amount of zero or less, the text and badge colour keep their previous values;
            // SetItemsAmountViewState then switches the badge to "empty".
            if (amount > 0)
            {
                // For example, amount 3 gives "red" with AccentBadge set, otherwise "orange" when
                // CanGift() is true and "cyan" when it is not; the text reads "3".
                if ((_config & CollectionItemViewOptions.AccentBadge) != 0)
                {
                    _amountBackground.ToState("red");
                }
                else
                {
                    _amountBackground.ToState(viewModel.CanGift() ? "orange" : "cyan");
                }

                _textCollectionsAmount.SetText(amount.ToString());
            }
        }

        private void SetItemsAmountViewState(CollectionItemViewModel viewModel)
        {
            // The badge is shown only when the amount is positive and the model marks it visible.
            _amountControl.ToState(viewModel.ItemAmount > 0 && viewModel.IsAmountVisible ? "show" : "empty");
        }

        private void SetBackground(CollectionGiftType giftType, bool isWithOverview)
        {
            // Never-giftable items use the dark-blue variants: "up1" with overview and
            // "simple_darkblue" without. All other gift types use "up" or "simple".
            if (giftType == CollectionGiftType.NeverGiftable)
            {
                _collectionsButton.ToState(isWithOverview ? "up1" : "simple_darkblue");
            }
            else
            {
                _collectionsButton.ToState(isWithOverview ? "up" : "simple");
            }
        }

        private void PlayBlinkAnimation()
        {
            _collectionsButton.ToState("round_anim");
        }

        private void PlayHighlightAnimation(CollectionGiftType collectionGiftType)
        {
            var highlightState = collectionGiftType == CollectionGiftType.NeverGiftable ? "highlight_darkblue" : "highlight_anim";

            _collectionsButton.ToState(highlightState);
        }

        private void OnClicked()
        {
            // Reached only after SetData has stored the model, because the handler is attached
            // inside SetDataInternal.
            _viewModel.DoClick();
        }
    }
}
