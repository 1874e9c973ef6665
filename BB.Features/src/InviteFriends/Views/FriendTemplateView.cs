/*
 * A single selectable friend entry in the invite list, built on the shared gift-center friend
 * template. The constructor detaches the avatar placeholder, avatar text and overlay nodes from
 * their parent and exposes them with the root node as four separate views. The base template
 * reaches the entry's nodes through the overridden properties and hooks. InitializeComponents must
 * resolve the checkbox before the nodes nested under it. OnDispose releases the detached nodes
 * explicitly.
 */
using BB.Features.Assets.Common;
using BB.Features.GiftCenter.Views;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.InviteFriends.Views
{
	[SceneResource("builtin/features/popups/shared/invite_friends", "invite_friend_item.object")]
	public class FriendTemplateView : GiftCenter.Views.FriendTemplateBase
	{
		public FriendTemplateView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			IUserAvatarViewFactory avatarViewFactory,
			IUserAvatarViewModelFactory avatarViewModelFactory,
			ICommonSounds sounds,
			Func<ContainerNode, IRestrictedInviteFriendTemplateComponent> restrictedFriendViewComponentFactory) : base(
				rootNode,
				contentManager,
				avatarViewFactory,
				avatarViewModelFactory,
				sounds,
				restrictedFriendViewComponentFactory)
		{
			// These three nodes are taken out of the hierarchy while keeping their on-screen
			// position, and _views later lists them individually.
			_avatar_ph.RemoveFromParentSavingPosition();
			_avatar_text.RemoveFromParentSavingPosition();
			_overlay.RemoveFromParentSavingPosition();

			// With StretchMode.None the friend's name keeps its natural size instead of being
			// stretched to fit the node.
			_name_txt.TextRenderer.StretchMode = StretchMode.None;

			// The order here sets the order of Views: avatar placeholder, avatar text, overlay,
			// then the rest of the entry under rootNode.
			_views = new ContainerNode[] { _avatar_ph, _avatar_text, _overlay, rootNode };
		}

		/// <summary>
		/// The item's size is read from the Content node's bounding rectangle at each access, not
		/// cached.
		/// </summary>
		public override Size ItemSize => Content.BoundingRect.Size();

		public override IReadOnlyList<GameComponent> Views => _views;

		protected override SpriteNode AvatarDefault => _avatar_default;

		protected override ContainerNode AvatarPlaceholder => _avatar_ph;

		protected override CheckBoxNode FriendItemCheckBox => _invite_friend_item;

		protected override MultilineTtfTextNode Name => _name_txt;

		/// <summary>
		/// The base template's "up" and disabled hooks map onto the checkbox state machine's "up"
		/// and "dis" events.
		/// </summary>
		protected override void UpFriendItem()
		{
			Invite_friend_item_Up();
		}

		protected override void DisableFriendItem()
		{
			Invite_friend_item_Dis();
		}

		/// <summary>
		/// These four status overrides have empty bodies, so online, offline and wait changes leave
		/// this entry's visuals as they are.
		/// </summary>
		protected override void SetOnlineStatus()
		{
		}

		protected override void SetOfflineStatus()
		{
		}

		protected override void ShowWaitStatus()
		{
		}

		protected override void HideWaitStatus()
		{
		}

		/// <summary>
		/// The three detached nodes no longer sit under the root node, so they are disposed here
		/// before the base disposal runs.
		/// </summary>
		protected override void OnDispose()
		{
			_avatar_ph.Dispose();
			_avatar_text.Dispose();
			_overlay.Dispose();
			base.OnDispose();
		}

		private void Invite_friend_item_Up()
		{
			_invite_friend_item.StateMachine.SendEvent("up");
		}

		private Task Invite_friend_item_Up_Async()
		{
			return SendEventAsync(_invite_friend_item, "up");
		}

		private void Invite_friend_item_Dis()
		{
			_invite_friend_item.StateMachine.SendEvent("dis");
		}

		private Task Invite_friend_item_Dis_Async()
		{
			return SendEventAsync(_invite_friend_item, "dis");
		}

		/// <summary>
		/// The lock icon is driven by "on"/"off" events on its own state machine, separately from
		/// the checkbox.
		/// </summary>
		private void Lock_icon_On()
		{
			_lock_icon.StateMachine.SendEvent("on");
		}

		private Task Lock_icon_On_Async()
		{
			return SendEventAsync(_lock_icon, "on");
		}

		private void Lock_icon_Off()
		{
			_lock_icon.StateMachine.SendEvent("off");
		}

		private Task Lock_icon_Off_Async()
		{
			return SendEventAsync(_lock_icon, "off");
		}

		protected override void InitializeComponents()
		{
			// Later lookups search inside the checkbox and inside _avatar_text, so these two must
			// be resolved before their children.
			_invite_friend_item = _rootNode.FindById<CheckBoxNode>("invite_friend_item");
			_lock_icon = _invite_friend_item.FindById<ControlNode>("lock_icon");
			_avatar_text = _invite_friend_item.FindById<ColorCorrectionNode>("avatar_text");
			_avatar_ph = _invite_friend_item.FindById<ColorCorrectionNode>("avatar_ph");
			_overlay = _invite_friend_item.FindById<ColorCorrectionNode>("overlay");
			_name_txt = _avatar_text.FindById<MultilineTtfTextNode>("name_txt");
			_avatar_default = _avatar_text.FindById<SpriteNode>("avatar_default");
			// Runs after every field is set, so base initialization can use the overridden node
			// properties.
			base.InitializeComponents();
		}

		private readonly IReadOnlyList<GameComponent> _views;
		private CheckBoxNode _invite_friend_item;
		private ControlNode _lock_icon;
		private ColorCorrectionNode _avatar_text;
		private ColorCorrectionNode _avatar_ph;
		private ColorCorrectionNode _overlay;
		private MultilineTtfTextNode _name_txt;
		private SpriteNode _avatar_default;
	}
}
