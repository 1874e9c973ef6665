/*
 * Shows a fixed low-storage error inside the shared popup frame, with only the continue button
 * left visible. InitializeComponents resolves the child nodes by id. The constructor then wires
 * the buttons and hides the error code, the info button, the support button and the frame close
 * button. Continue closes the popup with ErrorPopupResult.Close, and an up touch on the info
 * button places the tooltip at the touch point. The tooltip is created in the constructor and
 * disposed in OnDispose before the base teardown. The private helper pairs send named state events
 * to scene nodes, either directly or as an awaitable Task.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Attributes;
using Monosyne.Tasks;
using PackageAttributes;

namespace BB.Features.Views.Generic
{
    [SceneResource("builtin/features/popups/shared/error", "scene.object")]
    public class LowSpaceErrorPopup : PopupWithFrame<ErrorPopupResult>, ILowSpaceErrorPopup
    {
        /// <summary>
        /// Public constant that the constructor writes into error_txt; this class offers no way to
        /// replace the text.
        /// </summary>
        public const string LowDiskSpaceText = "There's not enough storage on your device! Make some space to complete your download.";

        private readonly ErrorPopupTooltip _tooltip;

        private ControlNode _verticalAlign;
        private ButtonNode _continue_bbtn;
        private ButtonNode _info_btn;
        private ButtonNode _support_bbtn;
        private ControlNode _mcBlitzy;
        private BitmapTextNode _code_txt;
        private ControlNode _tooltip_placeholder;
        private MultilineBitmapTextNode _error_txt;
        private BitmapTextNode _continue_bbtn_btn_txt;
        private BitmapTextNode _support_bbtn_btn_txt;
        private SoundNode _continue_bbtn_mc_sfxButtonSound;
        private SoundNode _info_btn_mc_sfxButtonSound;
        private SoundNode _support_bbtn_mc_sfxButtonSound;

        public LowSpaceErrorPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory) : base(rootNode, contentManager, uiFactory)
        {
            _tooltip = uiFactory.Create<ErrorPopupTooltip>(true);

            // The constructor body uses fields that InitializeComponents assigns, so those lookups
            // must already have run when it starts.
            _info_btn.TouchEvent += InfoOnTouchEvent;

            _continue_bbtn.Clicked += () => DoClose(ErrorPopupResult.Close);
            _support_bbtn.Clicked += () => DoClose(ErrorPopupResult.Support);

            // HideCloseButton also switches the popup to ignoring the back button (see
            // PopupWithFrame), leaving continue as the visible button.
            Title = "WHOOPS!";
            _error_txt.SetText(LowDiskSpaceText);
            _code_txt.Hidden = true;
            _info_btn.Hidden = true;
            _support_bbtn.Hidden = true;
            HideCloseButton();
        }

        protected override void OnDispose()
        {
            _tooltip.Dispose();
            base.OnDispose();
        }

        private void InfoOnTouchEvent(WidgetNode widgetNode, Monosyne.Events.AbstractTouchEvent abstractTouchEvent)
        {
            // Only the release of a touch opens the tooltip, and other touch events on the info
            // button are ignored. The tooltip is positioned relative to the placeholder node at
            // the release location.
            if (abstractTouchEvent is Monosyne.Events.UpEvent mouseButtonDownEvent)
            {
                _tooltip.ShowInWorldPosition(_tooltip_placeholder, mouseButtonDownEvent.UpTouch.Location);
            }
        }

        /// <summary>
        /// Each helper pair sends one named event to a node's state machine; the _Async twin goes
        /// through SendEventAsync and returns its Task for callers that wait on the transition.
        /// </summary>
        private void VerticalAlign_Top()
        {
            _verticalAlign.StateMachine.SendEvent("top");
        }

        private Task VerticalAlign_Top_Async()
        {
            return SendEventAsync(_verticalAlign, "top");
        }

        private void VerticalAlign_Center()
        {
            _verticalAlign.StateMachine.SendEvent("center");
        }

        private Task VerticalAlign_Center_Async()
        {
            return SendEventAsync(_verticalAlign, "center");
        }

        private void Continue_bbtn_Up()
        {
            _continue_bbtn.StateMachine.SendEvent("up");
        }

        private Task Continue_bbtn_Up_Async()
        {
            return SendEventAsync(_continue_bbtn, "up");
        }

        private void Info_btn_Up()
        {
            _info_btn.StateMachine.SendEvent("up");
        }

        private Task Info_btn_Up_Async()
        {
            return SendEventAsync(_info_btn, "up");
        }

        private void Support_bbtn_Up()
        {
            _support_bbtn.StateMachine.SendEvent("up");
        }

        private Task Support_bbtn_Up_Async()
        {
            return SendEventAsync(_support_bbtn, "up");
        }

        private void McBlitzy_Default()
        {
            _mcBlitzy.StateMachine.SendEvent("default");
        }

        private Task McBlitzy_Default_Async()
        {
            return SendEventAsync(_mcBlitzy, "default");
        }

        private void McBlitzy_Lamp()
        {
            _mcBlitzy.StateMachine.SendEvent("lamp");
        }

        private Task McBlitzy_Lamp_Async()
        {
            return SendEventAsync(_mcBlitzy, "lamp");
        }

        protected override void InitializeComponents()
        {
            _verticalAlign = _rootNode.FindById<ControlNode>("verticalAlign");
            _continue_bbtn = _rootNode.FindById<ButtonNode>("continue_bbtn");
            _info_btn = _rootNode.FindById<ButtonNode>("info_btn");
            _support_bbtn = _rootNode.FindById<ButtonNode>("support_bbtn");
            _mcBlitzy = _rootNode.FindById<ControlNode>("mcBlitzy");
            _code_txt = _rootNode.FindById<BitmapTextNode>("code_txt");
            _tooltip_placeholder = _rootNode.FindById<ControlNode>("tooltip_placeholder");
            // error_txt is looked up under verticalAlign rather than the root, so it must sit
            // inside that node in the scene.
            _error_txt = _verticalAlign.FindById<MultilineBitmapTextNode>("error_txt");
            // Both buttons contain a child with id btn_txt, and searching under each button keeps
            // the two lookups apart.
            _continue_bbtn_btn_txt = _continue_bbtn.FindById<BitmapTextNode>("btn_txt");
            _support_bbtn_btn_txt = _support_bbtn.FindById<BitmapTextNode>("btn_txt");
            _continue_bbtn_mc_sfxButtonSound = _continue_bbtn.FindById<SoundNode>("mc_sfxButtonSound");
            _info_btn_mc_sfxButtonSound = _info_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _support_bbtn_mc_sfxButtonSound = _support_bbtn.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
    }
}
