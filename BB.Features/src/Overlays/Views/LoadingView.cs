/*
 * Sends named state-machine events to the nodes of a loading scene resource to present one of four
 * looks: hidden, spinner, spinner with a caption, or a standalone loading caption.
 * InitializeComponents resolves the nodes by id before the base initialization runs, and the As
 * methods rely on those references. Each As method sets all three parts (spinner node and both
 * captions), so the resulting look doesn't depend on the one shown before.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.Networking;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;


namespace BB.Features.Overlays.Views
{
    [SceneResource("builtin/loading", "loading.object")]
    public class LoadingView : UiControl,
        ILoadingView,
        IDisposableOwner
    {
		/// <summary>
		/// Null until InitializeComponents fills them; every As method and event helper
		/// dereferences them.
		/// </summary>
		private ControlNode _loading;
		private ControlNode _text_loading;
		private ControlNode _text_loading_avenir;
		private BitmapTextNode _text_loading_txt_field;
		private BitmapTextNode _text_loading_avenir_txt_field;

        public LoadingView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
        }

        public void AsInvisible()
        {
            Loading_Hide();
            Text_loading_HideText();
            Text_loading_avenir_HideText();
        }

        public void AsSpinner()
        {
            Loading_Show();
            Text_loading_HideText();
            Text_loading_avenir_HideText();
        }

        /// <summary>
        /// The caption is switched to its shown state, and the given text is then written into its
        /// txt_field.
        /// </summary>
        public void AsSpinner(string text)
        {
            Loading_Show();
            Text_loading_ShowText();
            _text_loading_txt_field.SetText(text);
            Text_loading_avenir_HideText();
        }

        /// <summary>
        /// Sends hide to the loading node and show_text to the second caption. That caption's text
        /// field is not set here.
        /// </summary>
        public void AsLoading()
        {
            Loading_Hide();
            Text_loading_HideText();
            Text_loading_avenir_ShowText();
        }

        private void Loading_Show()
        {
            _loading.StateMachine.SendEvent("show");
        }

        /// <summary>
        /// The _Async helpers send the same events through SendEventAsync and return its task,
        /// unlike the helpers that call StateMachine.SendEvent directly.
        /// </summary>
        private Task Loading_Show_Async()
        {
            return SendEventAsync(_loading, "show");
        }

        private void Loading_Hide()
        {
            _loading.StateMachine.SendEvent("hide");
        }

        private Task Loading_Hide_Async()
        {
            return SendEventAsync(_loading, "hide");
        }

        private void Text_loading_HideText()
        {
            _text_loading.StateMachine.SendEvent("hide_text");
        }

        private Task Text_loading_HideText_Async()
        {
            return SendEventAsync(_text_loading, "hide_text");
        }

        private void Text_loading_ShowText()
        {
            _text_loading.StateMachine.SendEvent("show_text");
        }

        private Task Text_loading_ShowText_Async()
        {
            return SendEventAsync(_text_loading, "show_text");
        }

        private void Text_loading_avenir_HideText()
        {
            _text_loading_avenir.StateMachine.SendEvent("hide_text");
        }

        private Task Text_loading_avenir_HideText_Async()
        {
            return SendEventAsync(_text_loading_avenir, "hide_text");
        }

        private void Text_loading_avenir_ShowText()
        {
            _text_loading_avenir.StateMachine.SendEvent("show_text");
        }

        private Task Text_loading_avenir_ShowText_Async()
        {
            return SendEventAsync(_text_loading_avenir, "show_text");
        }

        protected override void InitializeComponents()
        {
			_loading = _rootNode.FindById<ControlNode>("loading");
			// Both captions are looked up under the loading node, not the root. Each has its own
			// "txt_field", so that id resolves to a different node in each subtree.
			_text_loading = _loading.FindById<ControlNode>("text_loading");
			_text_loading_avenir = _loading.FindById<ControlNode>("text_loading_avenir");
			_text_loading_txt_field = _text_loading.FindById<BitmapTextNode>("txt_field");
			_text_loading_avenir_txt_field = _text_loading_avenir.FindById<BitmapTextNode>("txt_field");
            // The fields are assigned before base.InitializeComponents runs.
            base.InitializeComponents();
        }
    }
}
