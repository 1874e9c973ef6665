/*
 * Shared logic for holiday album sticker templates. The constructor finds the sticker,
 * placeholder, button, tradable background and glow nodes by id and fixes their draw order.
 * SetData picks a path by tag. It can create a sticker view through IStickerViewFactory sized to
 * the scaled placeholder, play snowflake and appear animations, and apply the badges that
 * ViewConfig enables by sending state events to named child nodes. Subclasses supply WithSize and
 * may set Views.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;

namespace BB.Features.Albums.Holiday.Stickers.Views
{
    public abstract class HolidayAlbumStickerTemplateViewBase : UiControl, IStickerTemplateView
    {
        /// <summary>
        /// With an amount of 3 the badge text becomes "x3".
        /// </summary>
        private const string AmountFormat = "x{0}";

        private readonly IStickerViewFactory _stickerViewFactory;
        private readonly ButtonNode _stickerButtonNode;
        private readonly ContainerNode _stickerPlaceholder;

        private IContentView _stickerView;

        protected readonly AbstractNode Sticker;
        protected readonly ControlNode TradableBackground;
        protected readonly ControlNode Glow;

        /// <summary>
        /// SetStickerData reads this at call time, so WithConfig has to run before SetData for its
        /// flags to apply.
        /// </summary>
        protected StickerViewElementsVisualizationConfig ViewConfig = StickerViewPredefinedParameters.Default;

        protected HolidayAlbumStickerTemplateViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager, IStickerViewFactory stickerViewFactory) : base(rootNode, contentManager)
        {
            _stickerViewFactory = stickerViewFactory;

            Sticker = rootNode.FindById<AbstractNode>("sticker");
            _stickerPlaceholder = rootNode.FindById<ContainerNode>("sticker_placeholder");
            _stickerButtonNode = rootNode.FindById<ButtonNode>("btn_sticker");

            TradableBackground = rootNode.FindById<ControlNode>("bg_untradable");
            Glow = rootNode.FindById<ControlNode>("glow");

            // The DrawOrder values are fixed at Glow 0, TradableBackground 1, Sticker 2 and root
            // 3.
            Glow.DrawOrder = 0;
            TradableBackground.DrawOrder = 1;
            Sticker.DrawOrder = 2;
            _rootNode.DrawOrder = 3;
        }

        public IReadOnlyList<GameComponent> Views { get; protected set; }

        public Size ItemSize => Content.BoundingRect.Size();

        public IStickerTemplateView WithConfig(StickerViewElementsVisualizationConfig viewConfig)
        {
            ViewConfig = viewConfig;
            return this;
        }

        public abstract IStickerTemplateView WithSize(Size size);

        /// <summary>
        /// The tag is cast to StickerTag, and unknown values fall into default and do nothing.
        /// Because the method is async void, callers cannot await the animated path.
        /// </summary>
        public virtual async void SetData(StickerViewModel model, int tag = (int)StickerTag.AppearStatic)
        {
            switch ((StickerTag)tag)
            {
                case StickerTag.AppearStatic:
                    {
                        SetView(model);
                    }
                    break;
                case StickerTag.AppearAnimated:
                    {
                        // Index 0 gives the state "dis_1" for both the snowflakes and the hide
                        // animation on the sticker button, so the two use matching variants.
                        ShowSnowflakes(model);
                        await HideStickerAnimatedAsync(model);
                        // The sticker view is replaced only after the hide task completes, so the
                        // old image stays during the hide phase.
                        SetView(model);
                        await ShowStickerAnimatedAsync();
                        // SetView has already applied the data once. Re-applying it after the
                        // appear event starts again with ShowUp, which returns the button to "up",
                        // and then repeats the badge and static states.
                        SetStickerData(model);
                    }
                    break;
                case StickerTag.SetData:
                    {
                        SetStickerData(model);
                    }
                    break;
                default:
                    break;
            }
        }

        protected override void OnDispose()
        {
            RemoveStickerView();
        }

        /// <summary>
        /// ShowUp runs first, so a later SetStatic from the gift or static flags overrides the "up"
        /// state. Each flag is independent, and disabled flags leave their nodes untouched.
        /// </summary>
        protected virtual void SetStickerData(StickerViewModel model)
        {
            ShowUp();

            if (ViewConfig.WithRarity)
            {
                SetRarity(model.Rarity);
            }

            if (ViewConfig.WithTradability)
            {
                SetTradability(model.IsTradable);
            }

            if (ViewConfig.WithAmount)
            {
                SetAmountBadge(model.Amount, model.IsTradable);
            }

            if (ViewConfig.WithNew)
            {
                SetNewBadge(model.IsNew);
            }

            if (ViewConfig.WithRequest)
            {
                SetRequestBadge(model.Amount, model.IsTradable);
            }

            if (ViewConfig.WithGift)
            {
                SetGiftBadge(model.IsGiftable, model.IsTradable);
            }

            if (ViewConfig.WithGlow)
            {
                SetGlow();
            }

            if (ViewConfig.WithStarGlow)
            {
                SetStarGlow();
            }

            if (ViewConfig.WithStatic)
            {
                SetStatic();
            }
        }

        private void ShowUp()
        {
            _stickerButtonNode.ToState("up");
        }

        private void SetRarity(int rarity)
        {
            var stars = Content.FindById<ControlNode>("stars");
            // Rarity 3 sends "set_3" to the stars node.
            stars.StateMachine.SendEvent(new ParamEvent<string>(string.Format("set_{0}", rarity)));
        }

        private void SetAmountBadge(long amount, bool isTradable)
        {
            var amountBadge = Content.FindById<ControlNode>("amount");
            // Amounts of 0 or 1 hide the badge. Above 1, the badge state follows tradability. The
            // text is written in every case, so an amount of 1 still sets "x1" on the hidden
            // badge.
            var param = amount > 1 ? isTradable ? "tradable" :
                        "untradable" : "hide";
            amountBadge.StateMachine.SendEvent(new ParamEvent<string>(param));
            amountBadge.FindById<AbstractTextRendererNode>("tf_amount").SetText(string.Format(AmountFormat, amount));
        }

        private void SetTradability(bool isTradable)
        {
            var starsBackground = Content.FindById<ControlNode>("bg_stars");
            var starsParam = isTradable ? "tradable" : "untradable";
            starsBackground.StateMachine.SendEvent(new ParamEvent<string>(starsParam));
            // TradableBackground, found by the id "bg_untradable", is shown only for untradable
            // stickers.
            var backgroundParam = isTradable ? "hide" : "show";
            TradableBackground.StateMachine.SendEvent(new ParamEvent<string>(backgroundParam));
        }

        private void SetNewBadge(bool isNew)
        {
            var newBadge = Content.FindById<ControlNode>("sign_new");
            var param = isNew ? "new" : "hidden";
            newBadge.StateMachine.SendEvent(new ParamEvent<string>(param));
        }

        private void SetRequestBadge(long amount, bool isTradable)
        {
            var requestBadge = Content.FindById<ControlNode>("request");
            // The request badge appears only when the amount is exactly 0 and the sticker is
            // tradable.
            var param = amount == 0 && isTradable ? "request" : "hidden";
            requestBadge.StateMachine.SendEvent(new ParamEvent<string>(param));
        }

        private void SetGiftBadge(bool isGiftable, bool isTradable)
        {
            var giftButton = Content.FindById<IControlComponentHolder>("send_gift");
            // Both flags must be true to show "send". Any other combination hides the gift button
            // and also puts the sticker button into "static".
            var param = isGiftable & isTradable ? "send" : "hidden";
            if (param == "hidden")
            {
                SetStatic();
            }

            giftButton.ToState(param);
        }

        private void SetGlow()
        {
            Glow.StateMachine.SendEvent(new ParamEvent<string>("show"));
        }

        private void SetStarGlow()
        {
            Glow.StateMachine.SendEvent(new ParamEvent<string>("show_starglow"));
        }

        private void SetStatic()
        {
            _stickerButtonNode.ToState("static");
        }

        private void SetView(StickerViewModel model)
        {
            SetStickerView(model);
            SetStickerData(model);
        }

        private void ShowSnowflakes(StickerViewModel model)
        {
            var snowflakes = Content.FindById<ControlNode>("snowflakes");
            // The state id is one-based: model.Index 2 gives "dis_3".
            var stateId = string.Format("dis_{0}", model.Index + 1);
            snowflakes.StateMachine.SendEvent(new ParamEvent<string>(stateId));
        }

        private Task HideStickerAnimatedAsync(StickerViewModel model)
        {
            var stateId = string.Format("dis_{0}", model.Index + 1);
            // SetData awaits the task from SendEventAsync before swapping in the new sticker view.
            return SendEventAsync(_stickerButtonNode, stateId);
        }

        private Task ShowStickerAnimatedAsync()
        {
            return SendEventAsync(_stickerButtonNode, "appear");
        }

        private void SetStickerView(StickerViewModel model)
        {
            RemoveStickerView();
            // The requested pixel size is the placeholder size times Content's scale. For example,
            // a 100x120 placeholder under scale 0.5 asks the factory for 50x60.
            var size = new Size((int)(Content.TransformModel.Scale.X * _stickerPlaceholder.BoundingRect.Width),
                (int)(Content.TransformModel.Scale.Y * _stickerPlaceholder.BoundingRect.Height));
            _stickerView = _stickerViewFactory.Create(model.AlbumId, model.Id, size, model.Enabled);
            // The inverse scale cancels Content's scale for the created view. With Content at 0.5,
            // the view gets scale 2 and is drawn at the 50x60 size it was created for.
            _stickerView.Content.TransformModel.Scale = new Vector2D(1/ Content.TransformModel.ScaleX,
                1 / Content.TransformModel.ScaleY);
            _stickerPlaceholder.AddChild(_stickerView);
        }

        private void RemoveStickerView()
        {
            if (_stickerView != null)
            {
                // The view is detached rather than removed with disposal, and then disposed here
                // directly.
                _stickerPlaceholder.RemoveChild(_stickerView, ComponentRemoveMode.Detach);
                _stickerView.Dispose();
            }
        }
    }
}
