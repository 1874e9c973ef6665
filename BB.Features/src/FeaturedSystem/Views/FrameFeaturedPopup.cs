/*
 * A framed popup that hosts one content view inside a placeholder, centres itself on the current
 * view projection and wires its close button. InitializeComponents finds the scene nodes, and the
 * constructor then measures the frame thickness from them. SetContent uses that measurement to
 * centre the frame and content together. ConfigureContainer chooses background and ribbon
 * visibility and builds the close-button component through the injected factory; OnDispose removes
 * the content and then disposes that component. A second SetContent needs RemoveContent first, or
 * it throws.
 */
namespace BB.Features.FeaturedSystem.Views
{
    using System;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.FeaturedSystem.Features.Model;
    using BB.Features.Utils;
    using ContentSystem.Scenes;
    using Monosyne;
    using Monosyne.Content;
    using Monosyne.Fsm;
    using Monosyne.Models;
    using Monosyne.Renderers;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Layout;
    using Monosyne.Scene.V3.Widgets;
    using PackageAttributes;
    using BBNodeExtensions = BB.MonosyneExt.NodeExtensions;
    using BBGameExtensions = BB.MonosyneExt.GameExtensions;
    using BBTypeExtensions = BB.MonosyneExt.TypeExtensions;


    [SceneResource("builtin/features/popups/shared/featured", "scene.object")]
    public class FrameFeaturedPopup : Popup<bool>, IFrameFeaturedPopup, IClosableFeaturedPopup
    {
        /// <summary>
        /// Width and height the frame adds around the content, measured once from the scene;
        /// SetContent subtracts it when centring.
        /// </summary>
        private readonly Vector2D _frame;
        /// <summary>
        /// Factory that receives this popup and builds its close-button component; it is called on
        /// each ConfigureContainer.
        /// </summary>
        private readonly Func<IClosableFeaturedPopup, IFeaturedClosePopupComponent> _featuredClosePopupComponent;
        private readonly IPopupKeyboardSettings _keyboardSettings;

        /// <summary>
        /// Last component built by ConfigureContainer and disposed in OnDispose; it is null until
        /// ConfigureContainer runs.
        /// </summary>
        private IFeaturedClosePopupComponent _closePopupComponent;
        /// <summary>
        /// Currently hosted content; while it is non-null, SetContent throws until RemoveContent
        /// clears it.
        /// </summary>
        private ContainerNode                _content;

        private SpriteLayoutElementNode      _bg;
        private LinearLayoutGroupNode        _ribbon_asset;
        private ControlNode                  _content_placeholder;
        private ControlNode                  _button_variants;
        private BitmapTextNode               _txt_title;
        private ControlNode                  _btn_close_cont;
        private ButtonNode                   _btn_close;
        private BitmapTextNode               _tf_timer;


        public FrameFeaturedPopup(ContainerNode                                               rootNode,
                                  IHierarchicContentManager                                   contentManager,
                                  Func<IClosableFeaturedPopup, IFeaturedClosePopupComponent> featuredClosePopupComponent,
                                  IPopupKeyboardSettings                                      keyboardSettings)
            : base(rootNode, contentManager)
        {
            // Needs _content_placeholder already found by InitializeComponents. Example: a 500x400
            // root and a 400x300 placeholder give a frame of 100x100.
            _frame = new Monosyne.Vector2D(
                (float) (_rootNode.BoundingRect.Width  - _content_placeholder.BoundingRect.Width),
                (float) (_rootNode.BoundingRect.Height - _content_placeholder.BoundingRect.Height));

            HandleCloseButton(_btn_close);

            _featuredClosePopupComponent = featuredClosePopupComponent;
            _keyboardSettings            = keyboardSettings;
        }


        /// <summary>
        /// Exposes the close-button container rather than _tf_timer; that container's state machine
        /// takes the timer and btn_show events.
        /// </summary>
        public ControlNode TimerNode
        {
            get { return _btn_close_cont; }
        }

        public AbstractNode CloseButtonNode
        {
            get { return _btn_close; }
        }

        public string Title { set { BBNodeExtensions.SetText(_txt_title, value); } }


        public void SetContent(IContentView contentView)
        {
            if (_content != null)
                throw new InvalidOperationException("You should remove previously added content first");

            // The content node is attached as is, and the placeholder is resized to the content's
            // own bounds, so the frame grows around it.
            _content = contentView.Content;
            _content_placeholder.AddChild(_content);

            var contentRect = _content.BoundingRect;
            _content_placeholder.BoundingRect = contentRect;

            var viewRect = BBGameExtensions.GetCurrentProjection(_rootNode.Game);

            var rootModel = _rootNode.TransformModel;

            // Centring subtracts the content and frame sizes from the view and halves the rest.
            // Example: a 1281-wide view, 400-wide content and a 100 frame give ceil(781 / 2) =
            // 391, so positions land on whole pixels.
            var positionX = (float)Math.Ceiling((viewRect.Width  - contentRect.Width  - _frame.X) / 2);
            var positionY = (float)Math.Ceiling((viewRect.Height - contentRect.Height - _frame.Y) / 2);

            var position = new Vector2D(positionX, positionY);
            // The offset is added to the root's current position and to the view's origin rather
            // than assigned.
            _rootNode.TransformModel.Position = rootModel.Position + viewRect.Position() + position;


            // The Enter key is bound only when the content holds exactly one button; with none or
            // several, no button gets the handler.
            if (_keyboardSettings.HandleEnterKey)
            {
                var controls = _content.FindByType<AbstractButtonNode>();

                if (controls.Length == 1)
                    BBNodeExtensions.AddEnterKeyHandler(controls[0]);
            }
        }

        public void RemoveContent()
        {
            _content_placeholder.RemoveChild(_content);
            _content = null;
        }

        /// <summary>
        /// The ribbon hides only when both flags are set, so a hidden background with
        /// hideTitleRibbon false keeps the title visible. A hidden background also switches the
        /// button area to its transparent state.
        /// </summary>
        public void ConfigureContainer(bool hideBackground, bool hideTitleRibbon, FeaturePopupCloseButtonModel closeButtonModel)
        {
            _bg.Hidden             = hideBackground;
            _ribbon_asset.Hidden   = hideBackground && hideTitleRibbon;

            if (hideBackground)
                Button_variants_Transparent();

            // The component is built fresh on each call with this popup, then configured with the
            // close model and the base class CloseToken.
            _closePopupComponent = _featuredClosePopupComponent(this);
            _closePopupComponent.ConfigureCloseButton(closeButtonModel, CloseToken);
        }


        /// <summary>
        /// Recomputes Content's bounding rect from its current children once the popup has been
        /// shown.
        /// </summary>
        protected override void OnShowed()
        {
            Content.BoundingRect = BBNodeExtensions.CalculateBoundingRect(Content);
        }

        /// <summary>
        /// Content is detached before the close component is disposed and before base disposal
        /// runs.
        /// </summary>
        protected override void OnDispose()
        {
            RemoveContent();
            BBTypeExtensions.DisposeIfNotNull(_closePopupComponent);

            base.OnDispose();
        }

        public void EnablePopupCloseOnBackButton()
        {
            HandleBackButton();
        }

        public void DisablePopupCloseOnBackButton()
        {
            IgnoreBackButton();
        }


        /// <summary>
        /// Each helper sends one named event to one node's state machine, in a synchronous and an
        /// awaitable form.
        /// </summary>
        private void Button_variants_Default()
        {
            _button_variants.StateMachine.SendEvent("default");
        }

        private Task Button_variants_Default_Async()
        {
            return SendEventAsync(_button_variants, "default");
        }

        private void Button_variants_Transparent()
        {
            _button_variants.StateMachine.SendEvent("transparent");
        }

        private Task Button_variants_Transparent_Async()
        {
            return SendEventAsync(_button_variants, "transparent");
        }

        private void Btn_close_cont_BtnShow()
        {
            _btn_close_cont.StateMachine.SendEvent("btn_show");
        }

        private Task Btn_close_cont_BtnShow_Async()
        {
            return SendEventAsync(_btn_close_cont, "btn_show");
        }

        private void Btn_close_cont_Timer()
        {
            _btn_close_cont.StateMachine.SendEvent("timer");
        }

        private Task Btn_close_cont_Timer_Async()
        {
            return SendEventAsync(_btn_close_cont, "timer");
        }

        private void Btn_close_Up()
        {
            _btn_close.StateMachine.SendEvent("up");
        }

        private Task Btn_close_Up_Async()
        {
            return SendEventAsync(_btn_close, "up");
        }



        /// <summary>
        /// The lookups run in this order because later ones search inside nodes found earlier: the
        /// title inside the ribbon, the close container inside the button area, and the button and
        /// timer text inside that container.
        /// </summary>
        protected override void InitializeComponents()
        {
            // @formatter:off
			_bg                              = _rootNode.FindById<SpriteLayoutElementNode>("bg");
            _ribbon_asset                    = _rootNode.FindById<LinearLayoutGroupNode>("ribbon_asset");
			_content_placeholder             = _rootNode.FindById<ControlNode>("content_placeholder");
			_button_variants                 = _rootNode.FindById<ControlNode>("button_variants");
			_txt_title                       = _ribbon_asset.FindById<BitmapTextNode>("txt_title");
			_btn_close_cont                  = _button_variants.FindById<ControlNode>("btn_close_cont");
			_btn_close                       = _btn_close_cont.FindById<ButtonNode>("btn_close");
			_tf_timer                        = _btn_close_cont.FindById<BitmapTextNode>("tf_timer");
            // @formatter:on

            base.InitializeComponents();
        }
    }
}
