/*
 * Renders one selectable sticker row in a scroll list for choosing stickers to craft with. The
 * constructor detaches the sticker, placeholder and assets nodes from the layout and exposes them
 * through Views with a fixed draw order. The plus and minus buttons forward clicks to the current
 * view model. Each SetData call refreshes rarity, amounts, button states and fades. The sticker
 * image is rebuilt only when a different model instance is passed. OnDispose removes the image and
 * disposes each detached node.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.Stickers.Views
{
    public class SelectStickerTemplateView : UiControl, ISelectStickerTemplateView, IScrollItem
    {
        private readonly IStickerViewFactory _stickerViewFactory;

        private readonly ControlNode _stickerControl;
        private readonly ContainerNode _stickerPlaceholder;

        private readonly ButtonNode _increaseButton;
        private readonly ButtonNode _decreaseButton;

        private readonly ControlNode _amountControl;

        private readonly AbstractTextRendererNode _amount;
        private readonly AbstractTextRendererNode _count;

        private readonly ControlNode _rarityControl;
        private readonly ControlNode _rarityBackground;
        private readonly ControlNode _rarity;

        /// <summary>
        /// Holds the sticker image made by the factory for the current model. It is null before the
        /// first SetData and after RemoveStickerView.
        /// </summary>
        private IContentView _stickerView;
        /// <summary>
        /// SetData compares this by reference to decide whether the sticker image must be
        /// recreated.
        /// </summary>
        private SelectStickerViewModel _viewModel;

        public SelectStickerTemplateView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager, IStickerViewFactory stickerViewFactory)
            : base(rootNode, contentManager)
        {
            _stickerViewFactory = stickerViewFactory;

            _stickerControl = rootNode.FindById<ControlNode>("sticker");
            _stickerPlaceholder = _stickerControl.FindById<ContainerNode>("sticker_placeholder");
            // The placeholder is detached from the sticker node first, then the sticker node from
            // the root, both keeping their positions. They then become separate siblings listed in
            // Views.
            _stickerPlaceholder.RemoveFromParentSavingPosition();
            _stickerControl.RemoveFromParentSavingPosition();

            var assetsControl = rootNode.FindById<ControlNode>("assets");
            // The assets node is detached the same way, and its children are looked up after
            // detaching.
            assetsControl.RemoveFromParentSavingPosition();

            _rarityControl = assetsControl.FindById<ControlNode>("rarity");
            _rarityBackground = _rarityControl.FindById<ControlNode>("bg_stars");
            _rarity = _rarityControl.FindById<ControlNode>("stars");

            _amountControl = assetsControl.FindById<ControlNode>("amount");
            _amount = _amountControl.FindById<AbstractTextRendererNode>("tf_amount");
            _count = assetsControl.FindById<AbstractTextRendererNode>("tf_count");
            _increaseButton = assetsControl.FindById<ButtonNode>("btn_plus");
            _increaseButton.Clicked += () =>
            {
                _viewModel.DoIncreaseClick();
            };

            _decreaseButton = assetsControl.FindById<ButtonNode>("btn_minus");
            _decreaseButton.Clicked += () =>
            {
                _viewModel.DoDecreaseClick();
            };

            // The sticker frame is drawn at the back, the image placeholder above it, and the
            // rarity, amounts and buttons on top.
            _stickerControl.DrawOrder = 0;
            _stickerPlaceholder.DrawOrder = 1;
            assetsControl.DrawOrder = 2;

            Views = new ContainerNode[]
            {
                _stickerControl,
                _stickerPlaceholder,
                assetsControl
            };
        }

        public IReadOnlyList<Monosyne.Components.GameComponent> Views { get; }

        public Size ItemSize => Content.BoundingRect.Size();

        public void SetData(SelectStickerViewModel model, int tag = 0)
        {
            SetStickerData(model);

            // A new model instance means the current image shows another sticker, so it is
            // rebuilt. The same instance gets only the field refresh above.
            if (!ReferenceEquals(_viewModel, model))
            {
                RemoveStickerView();
                var resTransform = Content.TransformModel;
                // Sizes the image in scaled pixels as placeholder bounds times the content scale.
                // For example, a 100x120 placeholder at scale 0.5 gives 50x60, with fractions
                // truncated.
                var placeholderSize = new Size(
                    (int)(resTransform.Scale.X * _stickerPlaceholder.BoundingRect.Width),
                    (int)(resTransform.Scale.Y * _stickerPlaceholder.BoundingRect.Height));
                var stickerModel = model.BaseModel;
                _stickerView = _stickerViewFactory.Create(stickerModel.AlbumId, stickerModel.Id, placeholderSize, stickerModel.Enabled);
                // The inverse scale cancels the content's scale, so the image built at the pixel
                // size above is not scaled a second time under the hierarchy.
                _stickerView.Content.TransformModel.Scale =
                    new Vector2D(1.0f / Content.TransformModel.ScaleX, 1.0f / Content.TransformModel.ScaleY);
                _stickerPlaceholder.AddChild(_stickerView);
            }

            _viewModel = model;
        }


        protected override void OnDispose()
        {
            RemoveStickerView();
            foreach (var node in Views)
            {
                node.Dispose();
            }

            base.OnDispose();
        }

        private static void SetButtonEnabled(WidgetNode button, bool enabled)
        {
            // Sets both the widget state and the matching named visual state, "up" or "dis".
            button.WidgetState = enabled ? WidgetState.Up : WidgetState.Disabled;
            var state = enabled ? "up" : "dis";
            button.ToState(state);
        }

        private static void SetFadeEnabled(IControlComponentHolder holder, bool enabled)
        {
            var state = enabled ? "fade" : "default";
            holder.ToState(state);
        }

        private void RemoveStickerView()
        {
            if (_stickerView != null)
            {
                _stickerPlaceholder.RemoveChild(_stickerView);
                _stickerView = null;
                // Clearing the model too makes the next SetData rebuild the image, even when it
                // receives the same instance.
                _viewModel = null;
            }
        }

        private void SetStickerData(SelectStickerViewModel model)
        {
            SetRarity(model.BaseModel.Rarity);
            SetAvailableAmount(model.AvailableAmount);
            SetSelectedAmount(model.SelectedAmount);
            SetTradability(model.BaseModel.IsTradable);
            SetDecreaseButton(model.SelectedAmount > 0);
            // enoughAmount is true while more can still be selected. With AmountForCrafting 3,
            // SelectedAmount 2 enables plus (if EnoughRarity) and shows the available count.
            // SelectedAmount 3 disables plus, hides the count, and fades the rarity and sticker.
            var enoughAmount = model.SelectedAmount < model.AmountForCrafting;
            SetIncreaseButton(model.EnoughRarity && enoughAmount);
            SetAvailableAmountVisibility(enoughAmount);
            SetRarityFade(!enoughAmount);
            SetStickerFade(!enoughAmount);
            TrySetBackground(model.BaseModel.SetId);
        }

        private void TrySetBackground(int setId)
        {
            // The lookup runs on every call; if no "bgs" node exists, the background is left
            // unchanged.
            var stickerBackground = _stickerControl.FindById<IControlComponentHolder>("bgs");

            stickerBackground?.ToState(string.Format("set_{0}", setId));
        }

        /// <summary>
        /// Rarity uses the same "set_" state prefix; for example, rarity 3 selects state "set_3".
        /// </summary>
        private void SetRarity(int rarity) => 
            _rarity.ToState(string.Format("set_{0}", rarity));

        /// <summary>
        /// Shows the available amount with an "x" prefix, for example "x5".
        /// </summary>
        private void SetAvailableAmount(long availableAmount) =>
            _amount.SetText("x" + availableAmount);

        private void SetSelectedAmount(long selectedAmount) =>
            _count.SetText(selectedAmount.ToString());

        private void SetTradability(bool isTradable) =>
            _rarityBackground.ToState(isTradable ? "tradable" : "untradable");

        private void SetDecreaseButton(bool isEnabled) => 
            SetButtonEnabled(_decreaseButton, isEnabled);

        private void SetIncreaseButton(bool isEnabled) => 
            SetButtonEnabled(_increaseButton, isEnabled);

        private void SetAvailableAmountVisibility(bool isVisible) => 
            _amountControl.Hidden = !isVisible;

        private void SetRarityFade(bool isEnabled) => 
            SetFadeEnabled(_rarityControl, isEnabled);

        private void SetStickerFade(bool isEnabled) => 
            SetFadeEnabled(_stickerControl, isEnabled);
    }
}
