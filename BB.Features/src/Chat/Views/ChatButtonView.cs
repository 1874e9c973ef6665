/*
 * A chat button view that raises OpenChat on click and plays an "animation" state when notified.
 * Empty supplies a do-nothing IChatButton.
 */
using System;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using PackageAttributes;
using Monosyne.Fsm;

namespace BB.Features.Chat.Views
{
    [SceneResource("external/features/chat/chat", "chat_button@.object")]
	public class ChatButtonView : UiControl, IChatButtonView, IChatButton
    {
        public static readonly IChatButton Empty = new EmptyChatButton();

		private ButtonNode _chat_button;
		
		/// <summary>
		/// The empty initial handler lets OpenChat be invoked even with no subscribers.
		/// </summary>
		public event Action OpenChat = () => { };

		public ChatButtonView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			// _chat_button must already be assigned by InitializeComponents when this body runs,
			// or the subscription fails.
			_chat_button.Clicked += () =>
			{
				OpenChat();
			};
		}

	    public void Notify()
	    {
            Chat_button_Animation();
	    }

		/// <summary>
		/// Each helper sends one named event to the button's state machine. The Async forms return
		/// the task from SendEventAsync instead.
		/// </summary>
		void Chat_button_Up() 
		{
			_chat_button.StateMachine.SendEvent("up");
		}

		Task Chat_button_Up_Async() 
		{
			return SendEventAsync(_chat_button, "up");
		}

        void Chat_button_Animation()
        {
            _chat_button.StateMachine.SendEvent("animation");
        }

        Task Chat_button_Animation_Async()
        {
            return SendEventAsync(_chat_button, "animation");
        }

		void Chat_button_Empty() 
		{
			_chat_button.StateMachine.SendEvent("empty");
		}

		Task Chat_button_Empty_Async() 
		{
			return SendEventAsync(_chat_button, "empty");
		}

	    protected override void InitializeComponents()
	    {
	        _chat_button = _rootNode.FindById<ButtonNode>("chat_button");
	        base.InitializeComponents();
	    }

	    private sealed class EmptyChatButton: IChatButton
	    {
	        public void Notify()
	        {
	        }

	        #pragma warning disable 067
	        public event Action OpenChat;
	        #pragma warning restore 067
	    }
    }
}
