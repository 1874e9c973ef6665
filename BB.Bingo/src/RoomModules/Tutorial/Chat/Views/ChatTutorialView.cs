/*
 * Drives the chat tutorial view through named component states. The "tooltip" holder moves between
 * "btn", "btn_static" and "chat". The "selected_name" control plays the hand animation through
 * "show" and is reset with "none". The start button click is forwarded as
 * StartTutorialButtonClicked.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Tutorial.Chat.Views
{
    internal class ChatTutorialView : UiControl, IChatTutorialView
    {
        private readonly IControlComponentHolder _tutorialChatViewContent;
        private readonly IControlComponentHolder _tutorialControl;
        private readonly IControlComponentHolder _handControl;

        /// <summary>
        /// Initialised with an empty delegate, so Invoke works even with no subscribers.
        /// </summary>
        public event Action StartTutorialButtonClicked = () => { };

        public ChatTutorialView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            rootNode.FindByIdAndVerify<AbstractButtonNode>("new_btn").Clicked += OnStartTutorialButtonClicked;
            _tutorialChatViewContent = rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip");
            var controlNode = rootNode.FindByIdAndVerify<ControlNode>("selected_name");
            _tutorialControl = controlNode;
            _handControl = controlNode.FindByIdAndVerify<IControlComponentHolder>("hand_anim");
        }

        public Task RunHandAnimationAndWaitAsync()
        {
            // The wait for the hand reaching "static" is created before switching to "show", so it
            // is already pending when the transition starts.
            var task = _handControl.WaitForStateAsync("static");
            _tutorialControl.ToState("show");
            return task;
        }

        public void SetButtonState()
        {
            _tutorialChatViewContent.ToState("btn");
        }

        public void ResetViewAnimation()
        {
            _tutorialControl.ToState("none");
        }

        public void SetTutorialState()
        {
            _tutorialChatViewContent.ToState("chat");
        }

        private void OnStartTutorialButtonClicked()
        {
            // The state changes to "btn_static" before the event fires; the panel controller's
            // handler then moves it on to "chat".
            _tutorialChatViewContent.ToState("btn_static");
            StartTutorialButtonClicked.Invoke();
        }
    }
}
