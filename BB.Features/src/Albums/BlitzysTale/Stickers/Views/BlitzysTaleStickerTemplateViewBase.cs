/*
 * Shared sticker template for Blitzy's Tale. It looks up named layer nodes in the template and
 * drives their control states from a StickerViewModel. A visualization config switches individual
 * elements such as shadow, rarity, badges, title and glows on or off. SetData picks by tag between
 * rebuilding the inner sticker image, an animated hide-rebuild-show sequence, or refreshing states
 * only. The inner image comes from the sticker view factory and sits in a placeholder, and each
 * rebuild replaces the previous one. WithConfig should run before any SetData that applies states,
 * because every element flag is read from _viewConfig.
 */
using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.MonosyneExt;
using Monosyne.Components;

namespace BB.Features.Albums.BlitzysTale.Stickers.Views
{
    internal abstract class BlitzysTaleStickerTemplateViewBase : UiControl, IScrollItemStickerTemplateView
    {
        /// <summary>
        /// For an amount of 3 this gives "x3".
        /// </summary>
        private const string AmountFormat = "x{0}";

        private readonly IStickerViewFactory _stickerViewFactory;
        private readonly ContainerNode _stickerPlaceholder;
        private readonly ButtonNode _stickerButtonNode;
        
        private StickerViewElementsVisualizationConfig _viewConfig;
        private IContentView _stickerView;
        
        /// <summary>
        /// Layer nodes are found by id once in the constructor and are protected so that subclasses
        /// can re-parent and reorder them.
        /// </summary>
        protected readonly AbstractNode Glow;
        protected readonly AbstractNode BgsGlow;
        protected readonly AbstractNode Bgs;
        protected readonly AbstractNode Disabled;
        protected readonly AbstractNode Tradable;
        protected readonly AbstractNode Shadow;
        protected readonly AbstractNode Sticker;
        protected readonly AbstractNode Rarity;

        protected BlitzysTaleStickerTemplateViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IStickerViewFactory stickerViewFactory) : base(rootNode, contentManager)
        {
            _stickerViewFactory = stickerViewFactory;
            _stickerPlaceholder  = rootNode.FindById<ContainerNode>("sticker_placeholder");
            _stickerButtonNode = rootNode.FindById<ButtonNode>("btn_sticker");
            Glow = rootNode.FindById("glow");
            BgsGlow = _rootNode.FindById("bgs_collect");
            Bgs = _rootNode.FindById("bgs");
            Disabled = _rootNode.FindById("disabled");
            Shadow = _rootNode.FindById("shadow");
            // The Tradable layer is the node with id bg_untradable; SetTradability shows it when
            // the sticker is not tradable.
            Tradable = _rootNode.FindById("bg_untradable");
            Sticker = _rootNode.FindById("sticker");
            Rarity = _rootNode.FindById("stars");
        }

        public IReadOnlyList<GameComponent> Views { get; protected set; }
        /// <summary>
        /// Computed on each read from Content's current bounding rect.
        /// </summary>
        public Size ItemSize => Content.BoundingRect.Size();
        public abstract IStickerTemplateView WithSize(Size size);

        public IStickerTemplateView WithConfig(StickerViewElementsVisualizationConfig viewConfig)
        {
            _viewConfig = viewConfig;
            return this;
        }

        /// <summary>
        /// async void means callers cannot await the animations or observe exceptions from them.
        /// Default, and any tag not listed, does nothing. AppearAnimated sends the hide event,
        /// rebuilds the view, sends "appear", then applies the states again after the appear event
        /// even though SetView already applied them once.
        /// </summary>
        public virtual async void SetData(StickerViewModel model, int tag = (int) StickerTag.Default)
        {
            switch ((StickerTag) tag)
            {
                case StickerTag.AppearStatic:
                    SetView(model);
                    break;
                case StickerTag.AppearAnimated:
                    await HideStickerAnimatedAsync(model);
                    SetView(model);
                    await ShowStickerAnimatedAsync();
                    SetStickerData(model);
                    break;
                case StickerTag.SetData:
                    SetStickerData(model);
                    break;
            }
        }

        protected override void OnDispose()
        {
            RemoveStickerView();
            base.OnDispose();
        }

        /// <summary>
        /// The old image is removed first. The new one is sized to the placeholder's current
        /// bounds, and its content stays hidden when the model is disabled.
        /// </summary>
        private void SetView(StickerViewModel model)
        {
            RemoveStickerView();
            _stickerView = _stickerViewFactory.Create(model.AlbumId, model.Id, _stickerPlaceholder.BoundingRect.Size(), model.Enabled);
            _stickerView.Content.Visible = model.Enabled;
            _stickerPlaceholder.AddChild(_stickerView);
            SetStickerData(model);
        }

        /// <summary>
        /// The button is reset to "up" first, so that later SetStatic calls, from the static flag
        /// or from a gift badge that is not shown, can override it. The background is always
        /// applied, whatever the config says.
        /// </summary>
        private void SetStickerData(StickerViewModel model)
        {
            ShowUp();
            SetBackground(model);
            if (_viewConfig.WithShadow)
            {
                SetShadow(model.Enabled);
            }

            if (_viewConfig.WithRarity)
            {
                SetRarity(model.Rarity, model.Enabled);
            }

            if (_viewConfig.WithTradability)
            {
                SetTradability(model.IsTradable);
            }

            if (_viewConfig.WithAmount)
            {
                SetAmountBadge(model.Amount);
            }

            if (_viewConfig.WithNew)
            {
                SetNewBadge(model.IsNew);
            }

            if (_viewConfig.WithGift)
            {
                SetGiftBadge(model.IsGiftable, model.IsTradable);
            }

            if (_viewConfig.WithStatic)
            {
                SetStatic();
            }
            
            if (_viewConfig.WithTitle)
            {
                SetTitle(model.Name);
            }

            if (_viewConfig.WithBackgroundGlow)
            {
                SetBackgroundGlow(model.SetId);
            }
            
            if (_viewConfig.WithStarGlow)
            {
                SetStarGlow();
            }

            // The config value is the name of an action on the sticker button and is started only
            // when it is non-empty.
            if (!_viewConfig.WithCustomAppearanceAnimation.IsNullOrEmpty())
            {
                SetAppearanceAnimation(_viewConfig.WithCustomAppearanceAnimation);
            }
        }
        
        private void SetAppearanceAnimation(string animation)
        {
            _stickerButtonNode.Actions[animation].StartAction(_stickerButtonNode.FramePulse);
        }

        private Task HideStickerAnimatedAsync(StickerViewModel model)
        {
            // The event name uses the 1-based index, so Index 0 sends "dis_1".
            return SendEventAsync(_stickerButtonNode, $"dis_{model.Index + 1}");
        }

        private Task ShowStickerAnimatedAsync()
        {
            return SendEventAsync(_stickerButtonNode, "appear");
        }

        /// <summary>
        /// Detaches the current image from the placeholder and disposes it. The field itself is
        /// left as it is, and SetView assigns a new image right after.
        /// </summary>
        private void RemoveStickerView()
        {
            if (_stickerView != null)
            {
                _stickerPlaceholder.RemoveChild(_stickerView);
                _stickerView.Dispose();
            }
        }

        private void ShowUp()
        {
            _stickerButtonNode.ToState("up");
        }

        private void SetStarGlow()
        {
            Glow.FindById<IControlComponentHolder>("glow").ToState("show_starglow");
        }
        
        /// <summary>
        /// For an enabled sticker the disabled layer goes to "hide" and the background shows
        /// "set_{setId}". For a disabled sticker in set 4 it is the reverse: the disabled layer
        /// shows "set_4", the background hides, and the number and name texts are filled.
        /// </summary>
        private void SetBackground(StickerViewModel model)
        {
            var isEnabled = model.Enabled;
            var setId = model.SetId;

            Disabled.FindById<IControlComponentHolder>("disabled").ToState(isEnabled ? "hide" : $"set_{setId}");
            Bgs.FindById<IControlComponentHolder>("bgs").ToState(isEnabled ? $"set_{setId}" : "hide");
            if (!isEnabled)
            {
                Disabled.FindById<AbstractTextRendererNode>("tf_number").SetText(model.StickerIndex.ToString());
                Disabled.FindById<AbstractTextRendererNode>("tf_sticker").SetText(model.Name);
            }
        }
        
        private void SetShadow(bool isEnabled)
        {
            Shadow.FindById<IControlComponentHolder>("shadow").ToState(isEnabled ? "show" : "hide");
        }

        /// <summary>
        /// Rarity 3 gives "set_3" when enabled and "set_3_dis" when disabled.
        /// </summary>
        private void SetRarity(int rarity, bool isEnabled)
        {
            Rarity.FindById<IControlComponentHolder>("stars").ToState($"set_{rarity}{(isEnabled ? string.Empty : "_dis")}");
        }
        
        private void SetTradability(bool isTradable)
        {
            Tradable.FindById<ControlNode>("bg_untradable").ToState(isTradable ? "hide" : "show");
        }

        /// <summary>
        /// The badge is shown in state "tradable" only for an amount above 1, but the text is
        /// written either way, for example "x1".
        /// </summary>
        private void SetAmountBadge(long amount)
        {
            _rootNode.FindById<IControlComponentHolder>("amount").ToState(amount > 1 ? "tradable" : "hide");
            Content.FindById("amount").FindById<AbstractTextRendererNode>("tf_amount")
                .SetText(string.Format(AmountFormat, amount));
        }

        private void SetNewBadge(bool isNew)
        {
            Content.FindById<IControlComponentHolder>("sign_new").ToState(isNew? "new" : "hidden");
        }

        /// <summary>
        /// The send state is used only when the sticker is both giftable and tradable. In every
        /// other case the badge is hidden and the sticker button is also switched to "static".
        /// </summary>
        private void SetGiftBadge(bool isGiftable, bool isTradable)
        {
            var state = "hidden";
            if (isGiftable && isTradable)
            {
                state = "send";
            }
            else
            {
                SetStatic();
            }
            
            Content.FindById<IControlComponentHolder>("send_gift").ToState(state);
        }

        private void SetStatic()
        {
            _stickerButtonNode.ToState("static");
        }

        /// <summary>
        /// Shows the title block and writes the sticker name into it.
        /// </summary>
        private void SetTitle(string name)
        {
            _rootNode.FindById<IControlComponentHolder>("title").ToState("show");
            _rootNode.FindById<AbstractTextRendererNode>("tf_title").SetText(name);
        }
        
        /// <summary>
        /// The collect glow uses a set-specific state, for example "set_2" for set 2.
        /// </summary>
        private void SetBackgroundGlow(int setId)
        {
            BgsGlow.FindById<IControlComponentHolder>("bgs_collect").ToState($"set_{setId}");
        }
    }
}
