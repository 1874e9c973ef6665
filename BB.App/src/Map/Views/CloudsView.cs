using System.Threading.Tasks;
using BB.App.Map.Views;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Fsm;
using PackageAttributes;
using System;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Map.Views
{
    /// <summary>
    /// Controls the cloud overlay scene used on the map. It drives the overlay's play and hide
    /// states and an error panel with a message and a retry button. InitializeComponents finds the
    /// nested nodes, and the public methods send named events to their state machines. A retry
    /// click is raised as RetryClicked.
    /// </summary>
    [SceneResource("builtin/hud/map_clouds", "scene.object")]
    public class CloudsView : UiControl, ICloudsView
    {
        /// <summary>
        /// Records whether the error panel is shown, so HideAsync can close it before the clouds
        /// hide.
        /// </summary>
        private bool _withError = false;

        private Monosyne.Scene.V3.ControlNode _text_states;
        private Monosyne.Scene.V3.MultilineBitmapTextNode _message_txt;
        private Monosyne.Scene.V3.Widgets.ButtonNode _retry_btn;
        private Monosyne.Scene.V3.BitmapTextNode _btn_txt;

        public event Action RetryClicked = () => { };

        public CloudsView(Monosyne.Scene.V3.ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // _retry_btn must already be assigned by InitializeComponents when this body runs, or
            // the subscription fails.
            _retry_btn.Clicked += () => { RetryClicked(); };
        }

        public void Play()
        {
            (Content as Monosyne.Scene.V3.ControlNode).ToState("play");
        }

        public Task HideAsync()
        {
            // The error panel is hidden without waiting, and the returned task covers only the
            // clouds' hide transition.
            if (_withError)
                HideErrorMessage();

            return SendEventAsync(Content as Monosyne.Scene.V3.ControlNode, "hide");
        }

        public void ShowErrorMessage(string message, string buttonText)
        {
            // Both texts are set before the state changes, so the panel appears with its new
            // content.
            _btn_txt.SetText(buttonText);
            _message_txt.SetText(message);
            Text_states_TextShow();
            _withError = true;
        }

        public void HideErrorMessage()
        {
            _withError = false;
            Text_states_TextHide();
        }


        /// <summary>
        /// Each panel state has a direct variant and an Async variant that returns a task from
        /// SendEventAsync for the transition.
        /// </summary>
        private void Text_states_Default()
        {
            _text_states.StateMachine.SendEvent("default");
        }

        private Task Text_states_Default_Async()
        {
            return SendEventAsync(_text_states, "default");
        }

        private void Text_states_TextShow()
        {
            _text_states.StateMachine.SendEvent("text_show");
        }

        private Task Text_states_TextShow_Async()
        {
            return SendEventAsync(_text_states, "text_show");
        }

        private void Text_states_TextHide()
        {
            _text_states.StateMachine.SendEvent("text_hide");
        }

        private Task Text_states_TextHide_Async()
        {
            return SendEventAsync(_text_states, "text_hide");
        }


        private void Retry_btn_Up()
        {
            _retry_btn.StateMachine.SendEvent("up");
        }

        private Task Retry_btn_Up_Async()
        {
            return SendEventAsync(_retry_btn, "up");
        }

        protected override void InitializeComponents()
        {
            // The lookups go from the outside in: message and button inside the text panel, and
            // the label inside the button. Base initialization runs after the fields are set.
            _text_states = _rootNode.FindById<Monosyne.Scene.V3.ControlNode>(@"text_states");
            _message_txt = _text_states.FindById<Monosyne.Scene.V3.MultilineBitmapTextNode>(@"message_txt");
            _retry_btn = _text_states.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>(@"retry_btn");
            _btn_txt = _retry_btn.FindById<Monosyne.Scene.V3.BitmapTextNode>(@"btn_txt");
            base.InitializeComponents();
        }
    }
}
