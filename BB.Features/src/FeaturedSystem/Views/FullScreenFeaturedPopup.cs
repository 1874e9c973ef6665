/*
 * A full-screen popup that places one content view inside the bg_cont node, centres it on screen
 * and lets it scale horizontally. SetContent sizes the content from its own mc_placeholder child
 * and wraps it in a screen-alignment node and a horizontally scalable node. RemoveContent clears
 * the container. ConfigureContainer ignores its visibility flags and only builds and configures
 * the close-button component from the injected factory; OnDispose removes the content and then
 * disposes that component. A second SetContent without RemoveContent throws.
 */
namespace BB.Features.FeaturedSystem.Views
{
    using System;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Assets.Nodes;
    using BB.Controllers;
    using BB.Features.FeaturedSystem.Features.Model;
    using ContentSystem.Scenes;
    using Monosyne;
    using Monosyne.Components;
    using Monosyne.Content;
    using Monosyne.Fsm;
    using Monosyne.Renderers;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using PackageAttributes;
    using BBNodeExtensions = BB.MonosyneExt.NodeExtensions;
    using BBTypeExtensions = BB.MonosyneExt.TypeExtensions;


    [SceneResource("builtin/features/popups/shared/fullscreen_featured", "scene.object")]
    public class FullScreenFeaturedPopup : Popup<bool>, IFullScreenFeaturedPopup, IClosableFeaturedPopup
    {
        /// <summary>
        /// Id of the node that holds the content; InitializeComponents uses it for _bg_cont, and
        /// SetContent uses it for the container.
        /// </summary>
        private const string            PopupContainerId = "bg_cont";
        private readonly Func<IClosableFeaturedPopup, IFeaturedClosePopupComponent> _featuredClosePopupComponent;

        private IFeaturedClosePopupComponent _closePopupComponent;
        private ContainerNode                _content;
        private ContainerNode                _container;

        private ControlNode                  _bg_cont;
        private ControlNode                  _button_variants;
        private ControlNode                  _btn_close_cont;
        private ButtonNode                   _btn_close;
        private BitmapTextNode               _tf_timer;


        public FullScreenFeaturedPopup(ContainerNode                                               rootNode,
                                       IHierarchicContentManager                                   contentManager,
                                       Func<IClosableFeaturedPopup, IFeaturedClosePopupComponent> featuredClosePopupComponent)
            : base(rootNode, contentManager)
        {
            // _btn_close must already be set by InitializeComponents when this constructor body
            // runs.
            HandleCloseButton(_btn_close);
            
            _featuredClosePopupComponent = featuredClosePopupComponent;
        }
        

        public ControlNode TimerNode
        {
            get { return _btn_close_cont; }
        }

        public AbstractNode CloseButtonNode
        {
            get { return _btn_close; }
        }


        public void SetContent(IContentView contentView)
        {
            if (_content != null)
                throw new InvalidOperationException("You should remove previously added content first");

            _content = contentView.Content;
            // The container is looked up again as a ContainerNode on every SetContent;
            // RemoveContent clears all children of this node, not only the content.
            _container = _rootNode.FindById<ContainerNode>(PopupContainerId);
            _container.AddChild(_content);

            // The content must contain a node with id mc_placeholder; its bounds become the
            // content's bounds, so that child defines the content size.
            var endContainer = _content.FindById<ContainerNode>("mc_placeholder");
            _content.BoundingRect = endContainer.BoundingRect;
            
            // The position is reset and the origin placed at the centre. Example: an 800x600
            // placeholder gives an origin of (400, 300).
            _content.TransformModel.Position = Monosyne.Vector2D.Zero;
            _content.TransformModel.Origin  = new Monosyne.Vector2D((float) endContainer.BoundingRect.Width / 2.0f, (float)endContainer.BoundingRect.Height / 2.0f);

            // Centred both ways; the content is wrapped twice, first with this alignment node and
            // then with a horizontally scalable node sized to the placeholder.
            var contentScreenAlignmentNode = new ScreenAlignmentNode(_rootNode.Game, 0) {HAlignment = HAlignment.Center, VAlignment = VAlignment.Center};
            BBNodeExtensions.WrapWithNode(_content, () => contentScreenAlignmentNode);
            
            var contentHorizontalScalableNode = new HorizontalScalableNode(_rootNode.Game) { BoundingRect = endContainer.BoundingRect };
            BBNodeExtensions.WrapWithNode(_content, () => contentHorizontalScalableNode);
        }

        /// <summary>
        /// Leaves the scene untouched when SetContent never ran, since _container is still null
        /// then.
        /// </summary>
        public void RemoveContent()
        {
            _container?.RemoveAllChildren();
            _content = null;
        }

        /// <summary>
        /// Both visibility flags are unused here; only the close-button component is built and
        /// configured.
        /// </summary>
        public void ConfigureContainer(bool hideBackground, bool hideTitleRibbon, FeaturePopupCloseButtonModel closeButtonModel)
        {
            _closePopupComponent = _featuredClosePopupComponent(this);
            _closePopupComponent.ConfigureCloseButton(closeButtonModel, CloseToken);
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
        /// The close container is searched inside the button area, and the button and timer text
        /// inside that container, so this order is required.
        /// </summary>
        protected override void InitializeComponents()
        {
            // @formatter:off
			_bg_cont                         = _rootNode.FindById<ControlNode>(PopupContainerId);
			_button_variants                 = _rootNode.FindById<ControlNode>("button_variants");
			_btn_close_cont                  = _button_variants.FindById<ControlNode>("btn_close_cont");
			_btn_close                       = _btn_close_cont.FindById<ButtonNode>("btn_close");
			_tf_timer                        = _btn_close_cont.FindById<BitmapTextNode>("tf_timer");
            // @formatter:on

            base.InitializeComponents();
        }
    }
}
