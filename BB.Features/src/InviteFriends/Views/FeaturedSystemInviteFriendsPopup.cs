/*
 * A popup whose invite button raises InviteClicked when clicked. InitializeComponents looks up the
 * popup's child nodes by id, and the constructor subscribes to the button once those lookups are
 * done. The private helpers drive the button's state machine with "up" and "dis" events, either
 * immediately or as an awaitable task.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System;
using System.Threading.Tasks;

namespace BB.Features.InviteFriends.Views
{
	[SceneResource("builtin/features/popups/shared/invite_friends", "invite_friends_fs.object")]
	public class FeaturedSystemInviteFriendsPopup : UiControl, IFeaturedSystemInviteFriendsPopup
	{
		public FeaturedSystemInviteFriendsPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			// _invite_btn is assigned only in InitializeComponents, so this subscription relies on
			// that method having run during base construction.
			_invite_btn.Clicked += () =>
			{
				InviteClicked();
			};
		}

		/// <summary>
		/// Starting with a no-op handler keeps the invocation list non-empty, so the click handler
		/// can raise the event without a null check.
		/// </summary>
		public event Action InviteClicked = () => { };

		private void Invite_btn_Up()
		{
			_invite_btn.StateMachine.SendEvent("up");
		}

		/// <summary>
		/// Same "up" transition as Invite_btn_Up, but returns a task from SendEventAsync so a
		/// caller can await it.
		/// </summary>
		private Task Invite_btn_Up_Async()
		{
			return SendEventAsync(_invite_btn, "up");
		}

		private void Invite_btn_Dis()
		{
			_invite_btn.StateMachine.SendEvent("dis");
		}

		private Task Invite_btn_Dis_Async()
		{
			return SendEventAsync(_invite_btn, "dis");
		}

		protected override void InitializeComponents()
		{
			_invite_btn = _rootNode.FindById<ButtonNode>("invite_btn");
			_friend_list_ph = _rootNode.FindById<ControlNode>("friend_list_ph");
			_spinner_ph = _rootNode.FindById<ControlNode>("spinner_ph");
			_subheader_txt = _rootNode.FindById<BitmapTextNode>("subheader_txt");
			// The title and sound nodes are searched inside the button, so _invite_btn must be
			// found first.
			_btn_title = _invite_btn.FindById<MultilineBitmapTextNode>("btn_title");
			_mc_sfxButtonSound = _invite_btn.FindById<SoundNode>("mc_sfxButtonSound");
			base.InitializeComponents();
		}

		private ButtonNode _invite_btn;
		private ControlNode _friend_list_ph;
		private ControlNode _spinner_ph;
		private BitmapTextNode _subheader_txt;
		private MultilineBitmapTextNode _btn_title;
		private SoundNode _mc_sfxButtonSound;
	}
}
