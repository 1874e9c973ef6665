/*
 * Shows a quit-or-resume alert inside the shared popup frame and reports which choice was made.
 * InitializeComponents resolves the buttons and message node from the bingo alert scene, and the
 * constructor body then wires each button to close the popup with its own QuitAlertResult. The
 * caller supplies the text through Message.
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
using BB.Features.Communication.StaticData;

namespace BB.Features.Views.Generic
{
    /// <summary>
    /// This popup uses the bingo alert scene rather than the shared feature popups.
    /// </summary>
    [SceneResource("builtin/bingo/popups/alert", "scene.object")]
    internal class QuitAlertPopup : PopupWithFrame<QuitAlertResult>, IQuitAlertPopup
    {
        private ButtonNode _quit;
        private ButtonNode _resume;
        private MultilineBitmapTextNode _message;
        private SoundNode _quit_mc_sfxButtonSound;
        private SoundNode _resume_mc_sfxButtonSound;

        public QuitAlertPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory) : base(rootNode, contentManager, uiFactory)
        {
            // Each button closes the popup with a different result, so the caller tells quit from
            // resume by the QuitAlertResult it receives.
            _quit.Clicked += () => DoClose(QuitAlertResult.Quit);
            _resume.Clicked += () => DoClose(QuitAlertResult.Resume);

            // The title is localized text id 100; the message must be set by the caller through
            // Message.
            Title = LanguageManager.GetText(100);
        }

        public string Message
        {
            // Reads back the text currently shown.
            get => _message.TextRenderer.Text;
            // Replaces the shown text through the message node's SetText, so the node must already
            // be resolved.
            set => _message.SetText(value);
        }

        /// <summary>
        /// Sends the up event straight to the button's state machine; the Async variant goes
        /// through SendEventAsync and returns a task the caller can await.
        /// </summary>
        private void Quit_Up()
        {
            _quit.StateMachine.SendEvent("up");
        }

        private Task Quit_Up_Async()
        {
            return SendEventAsync(_quit, "up");
        }

        private void Resume_Up()
        {
            _resume.StateMachine.SendEvent("up");
        }

        private Task Resume_Up_Async()
        {
            return SendEventAsync(_resume, "up");
        }

        protected override void InitializeComponents()
        {
            _quit = _rootNode.FindById<ButtonNode>("quit");
            _resume = _rootNode.FindById<ButtonNode>("resume");
            _message = _rootNode.FindById<MultilineBitmapTextNode>("message");
            // Sound nodes are searched under their own button, so both buttons must be resolved
            // first.
            _quit_mc_sfxButtonSound = _quit.FindById<SoundNode>("mc_sfxButtonSound");
            _resume_mc_sfxButtonSound = _resume.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
    }
}
