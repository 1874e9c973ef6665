/*
 * Gift center popup with two tabs, an inbox and a send-request page, switched by events sent to
 * the gift_center node's state machine. _isInboxTab tracks the current tab so the transition
 * methods act only when a change is needed, and the back button is on for the send-request tab and
 * off for the inbox. FriendsCanvas and InboxCanvas expose the window placeholder inside each tab
 * as containers for content. AnimationLayer is built from the fly placeholder, the credits,
 * power-ups and spins targets, and a separate container. GiftCenterShowingBehavior calls Hide and
 * then awaits HideTitleAsync when the popup closes.
 */
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.ScreenTracking;
using JetBrains.Annotations;
using PackageAttributes;
using System;
using System.Threading.Tasks;

namespace BB.Features.GiftCenter.Views
{
    [SceneResource("external/features/gift_center/gift_center", "gift_center.object")]
	[ScreenTracking("GiftCenter")]
	public class GiftCenterView : Popup<Unit>, IGiftCenterView
	{
		/// <summary>
		/// The resources checkpoint preloaded before a gift center view is made.
		/// </summary>
		public const PackageAttributes.Checkpoints PreloadCheckpointBehavior = PackageAttributes.Checkpoints.GiftCenter;

		/// <summary>
		/// Send-request tab content container: the window_ph node inside send_request_ph.
		/// </summary>
		[NotNull]
		public ContainerNode FriendsCanvas {
			get {
				return _send_request_ph_window_ph;
			}
		}

		[NotNull]
		public ContainerNode InboxCanvas {
			get {
				return _inbox_ph_window_ph;
			}
		}

		[NotNull]
		public AnimationLayer AnimationLayer { get; }

		private bool _isInboxTab;

		// IDs
		private ButtonNode _btn_back;
		private ControlNode _spins_fly_target;
		private ControlNode _title;
		private ButtonNode _gift_center_btn_close;
		private ButtonNode _btn_info;
		private ControlNode _gift_center;
		private ControlNode _fly_ph;
		private ControlNode _credits_fly_target;
		private ControlNode _power_ups_fly_target;
		private ControlNode _btn_states;
		private ContainerNode _inbox_ph;
		private ContainerNode _send_request_ph;
		private SoundNode _btn_back_mc_sfxButtonSound;
		private SoundNode _gift_center_btn_close_mc_sfxButtonSound;
		private SoundNode _btn_info_mc_sfxButtonSound;
		private ContainerNode _inbox_ph_window_ph;
		private ContainerNode _send_request_ph_window_ph;

		/// <summary>
		/// The body reads the node fields right after base(...) returns, so InitializeComponents
		/// must have filled them by then. The popup starts on the inbox tab.
		/// </summary>
		public GiftCenterView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			_isInboxTab = true;
			HandleCloseButton(_gift_center_btn_close);

			_btn_back.Clicked += () =>
			{
				OnBackClick.Invoke();
			};

			_btn_info.Clicked += () =>
			{
				OnInfoClicked.Invoke();
			};

			// A separate child container with DrawOrder 10 holds the animation nodes; it is added
			// to this popup's root and handed to AnimationLayer.
			var animationsRootNode = new ContainerNode(Game, 1);
			animationsRootNode.DrawOrder = 10;
			rootNode.AddChild(animationsRootNode);

			AnimationLayer = new AnimationLayer(_fly_ph, _credits_fly_target, _power_ups_fly_target, _spins_fly_target, animationsRootNode);
		}

		/// <summary>
		/// Both events start with an empty handler, so Invoke in the button handlers has a delegate
		/// to call even before anyone subscribes.
		/// </summary>
		public event Action OnBackClick = () =>
		{
		};

		public event Action OnInfoClicked = () =>
		{
		};

		/// <summary>
		/// Jumps straight to the send-request layout without animation and removes the ways back:
		/// the info button hides and the back button becomes invisible.
		/// </summary>
		public void SendRequestOnly()
		{
			_isInboxTab = false;
			Gift_center_Static2();
			Btn_info_Hide();
			_btn_back.Visible = false;
		}

		public void HideTitle()
		{
			Title_Empty();
		}

		/// <summary>
		/// Runs only when the send-request tab is showing. The back button goes off before the
		/// animation, and the flag turns true only after it completes.
		/// </summary>
		public async Task TransitionToInboxAsync()
		{
			if (!_isInboxTab)
			{
				Btn_back_Off();

				await Gift_center_Transition2_Async();
				_isInboxTab = true;
			}
		}

		/// <summary>
		/// The flag flips before awaiting, so a second call during the animation returns at once;
		/// the back button comes up only after the transition ends.
		/// </summary>
		public async Task TransitionToSendRequestAsync()
		{
			if (_isInboxTab)
			{
				_isInboxTab = false;

				await Gift_center_Transition1_Async();
				Btn_back_Up();
			}
		}

		/// <summary>
		/// Same static send-request layout as SendRequestOnly, but keeps navigation: the back
		/// button is put in its up state.
		/// </summary>
		public void ShowSendRequest()
		{
			_isInboxTab = false;
			Gift_center_Static2();
			Btn_back_Up();
		}

		public Task HideTitleAsync()
		{
			return Title_Hide_Async();
		}

		/// <summary>
		/// Hides the content, close and info buttons at once by visibility, and turns the back
		/// button off through its state machine; the title is handled separately by HideTitleAsync.
		/// </summary>
		public void Hide()
		{
			_gift_center.Visible = false;
			Btn_back_Off();
			_gift_center_btn_close.Visible = false;
			_btn_info.Visible = false;
		}

		/// <summary>
		/// Each wrapper below sends one named event to a node's state machine; the plain form fires
		/// and returns, while the _Async form returns the task from SendEventAsync so the caller
		/// can await it.
		/// </summary>
		private void Btn_back_Off()
		{
			_btn_back.StateMachine.SendEvent("off");
		}

		private Task Btn_back_Off_Async()
		{
			return SendEventAsync(_btn_back, "off");
		}

		private void Btn_back_Up()
		{
			_btn_back.StateMachine.SendEvent("up");
		}

		private Task Btn_back_Up_Async()
		{
			return SendEventAsync(_btn_back, "up");
		}

		private void Title_Show()
		{
			_title.StateMachine.SendEvent("show");
		}

		private Task Title_Show_Async()
		{
			return SendEventAsync(_title, "show");
		}

		private void Title_Static()
		{
			_title.StateMachine.SendEvent("static");
		}

		private Task Title_Static_Async()
		{
			return SendEventAsync(_title, "static");
		}

		private void Title_Hide()
		{
			_title.StateMachine.SendEvent("hide");
		}

		private Task Title_Hide_Async()
		{
			return SendEventAsync(_title, "hide");
		}

		private void Title_Empty()
		{
			_title.StateMachine.SendEvent("empty");
		}

		private Task Title_Empty_Async()
		{
			return SendEventAsync(_title, "empty");
		}

		private void Gift_center_btn_close_Up()
		{
			_gift_center_btn_close.StateMachine.SendEvent("up");
		}

		private Task Gift_center_btn_close_Up_Async()
		{
			return SendEventAsync(_gift_center_btn_close, "up");
		}

		private void Btn_info_Up()
		{
			_btn_info.StateMachine.SendEvent("up");
		}

		private Task Btn_info_Up_Async()
		{
			return SendEventAsync(_btn_info, "up");
		}

		private void Btn_info_Hide()
		{
			_btn_info.StateMachine.SendEvent("hide");
		}

		private Task Btn_info_Hide_Async()
		{
			return SendEventAsync(_btn_info, "hide");
		}

		private void Btn_states_Info()
		{
			_btn_states.StateMachine.SendEvent("info");
		}

		private Task Btn_states_Info_Async()
		{
			return SendEventAsync(_btn_states, "info");
		}

		private void Btn_states_Close()
		{
			_btn_states.StateMachine.SendEvent("close");
		}

		private Task Btn_states_Close_Async()
		{
			return SendEventAsync(_btn_states, "close");
		}

		private void Btn_states_EventClose()
		{
			_btn_states.StateMachine.SendEvent("event_close");
		}

		private Task Btn_states_EventClose_Async()
		{
			return SendEventAsync(_btn_states, "event_close");
		}

		private void Gift_center_Show()
		{
			_gift_center.StateMachine.SendEvent("show");
		}

		private Task Gift_center_Show_Async()
		{
			return SendEventAsync(_gift_center, "show");
		}

		private void Gift_center_Static()
		{
			_gift_center.StateMachine.SendEvent("static");
		}

		private Task Gift_center_Static_Async()
		{
			return SendEventAsync(_gift_center, "static");
		}

		private void Gift_center_Transition1()
		{
			_gift_center.StateMachine.SendEvent("transition_1");
		}

		private Task Gift_center_Transition1_Async()
		{
			return SendEventAsync(_gift_center, "transition_1");
		}

		private void Gift_center_Transition2()
		{
			_gift_center.StateMachine.SendEvent("transition_2");
		}

		private Task Gift_center_Transition2_Async()
		{
			return SendEventAsync(_gift_center, "transition_2");
		}

		private void Gift_center_Static2()
		{
			_gift_center.StateMachine.SendEvent("static_2");
		}

		private Task Gift_center_Static2_Async()
		{
			return SendEventAsync(_gift_center, "static_2");
		}

		/// <summary>
		/// Several ids repeat across the scene, such as window_ph and mc_sfxButtonSound, so each is
		/// searched inside its own parent node and the parent must be looked up first.
		/// </summary>
		protected override void InitializeComponents()
		{
			_btn_back = _rootNode.FindById<ButtonNode>("btn_back");
			_spins_fly_target = _rootNode.FindById<ControlNode>("spins_fly_target");
			_title = _rootNode.FindById<ControlNode>("title");
			_gift_center_btn_close = _rootNode.FindById<ButtonNode>("gift_center_btn_close");
			_btn_info = _rootNode.FindById<ButtonNode>("btn_info");
			_gift_center = _rootNode.FindById<ControlNode>("gift_center");
			_fly_ph = _rootNode.FindById<ControlNode>("fly_ph");
			_credits_fly_target = _rootNode.FindById<ControlNode>("credits_fly_target");
			_power_ups_fly_target = _rootNode.FindById<ControlNode>("power_ups_fly_target");
			_btn_states = _btn_info.FindById<ControlNode>("btn_states");
			_inbox_ph = _gift_center.FindById<ContainerNode>("inbox_ph");
			_send_request_ph = _gift_center.FindById<ContainerNode>("send_request_ph");
			_btn_back_mc_sfxButtonSound = _btn_back.FindById<SoundNode>("mc_sfxButtonSound");
			_gift_center_btn_close_mc_sfxButtonSound = _gift_center_btn_close.FindById<SoundNode>("mc_sfxButtonSound");
			_btn_info_mc_sfxButtonSound = _btn_info.FindById<SoundNode>("mc_sfxButtonSound");
			_inbox_ph_window_ph = _inbox_ph.FindById<ContainerNode>("window_ph");
			_send_request_ph_window_ph = _send_request_ph.FindById<ContainerNode>("window_ph");
			base.InitializeComponents();
		}
	}
}
