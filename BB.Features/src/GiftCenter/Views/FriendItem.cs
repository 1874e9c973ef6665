/*
 * Binds one friend row of the gift center scene to the base friend template. InitializeComponents
 * looks up the named nodes, and the constructor then uses them: it detaches the avatar, text and
 * overlay sections from their parent while keeping their positions, and publishes them with the
 * root as Views. The base class drives the row through the overridden hooks, each of which sends a
 * string event to a node's state machine, and OnDispose releases the detached sections.
 */
using BB.Features.Assets.Common;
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

namespace BB.Features.GiftCenter.Views
{
	[SceneResource("external/features/gift_center/gift_center", "friend_item.object")]
	public class FriendItem : FriendTemplateBase
	{
		private readonly IReadOnlyList<GameComponent> _views;

		private CheckBoxNode _friend_item;

		private ColorCorrectionNode _avatar_text;

		private ColorCorrectionNode _avatar_ph;

		private ColorCorrectionNode _overlay;

		private ContainerNode _tooltip_ph;

		private MultilineTtfTextNode _name_txt;

		private SpriteNode _avatar_default;

		private ContainerNode _mc_placeholder;

		private ControlNode _status;

		private ControlNode _fb_icon;

		private ControlNode _hourglass;

		private ControlNode _lock_icon;

		private ContainerNode _icon_ph;

		public override IReadOnlyList<GameComponent> Views => _views;

		/// <summary>
		/// Measured from the current bounding rectangle of Content, so it follows any later change
		/// to the content's bounds.
		/// </summary>
		public override Monosyne.Size ItemSize => base.Content.BoundingRect.Size();

		protected override SpriteNode AvatarDefault => _avatar_default;

		protected override ContainerNode AvatarPlaceholder => _mc_placeholder;

		protected override CheckBoxNode FriendItemCheckBox => _friend_item;

		protected override MultilineTtfTextNode Name => _name_txt;

		public FriendItem(ContainerNode rootNode, IHierarchicContentManager contentManager, IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory, ICommonSounds sounds, Func<ContainerNode, IRestrictedGiftFriendTemplateComponent> restrictedFriendViewComponentFactory)
			: base(rootNode, contentManager, avatarViewFactory, avatarViewModelFactory, sounds, restrictedFriendViewComponentFactory)
		{
			// Relies on InitializeComponents having set these fields during base construction;
			// once detached, the sections are no longer part of the root's tree.
			_avatar_ph.RemoveFromParentSavingPosition();
			_avatar_text.RemoveFromParentSavingPosition();
			_overlay.RemoveFromParentSavingPosition();
			_name_txt.TextRenderer.StretchMode = StretchMode.None;
			// Order is avatar placeholder, text, overlay, then root; the three detached sections
			// are listed separately because they can no longer be reached through rootNode.
			_views = new ContainerNode[4] { _avatar_ph, _avatar_text, _overlay, rootNode };
		}

		protected override void UpFriendItem()
		{
			Friend_item_Up();
		}

		protected override void DisableFriendItem()
		{
			Friend_item_Dis();
		}

		protected override void SetOnlineStatus()
		{
			Status_Online();
		}

		protected override void SetOfflineStatus()
		{
			Status_Offline();
		}

		protected override void ShowWaitStatus()
		{
			Hourglass_On();
		}

		protected override void HideWaitStatus()
		{
			Hourglass_Off();
		}

		/// <summary>
		/// Disposes the three detached sections before the base, since the constructor took them
		/// out of the root's hierarchy.
		/// </summary>
		protected override void OnDispose()
		{
			_avatar_ph.Dispose();
			_avatar_text.Dispose();
			_overlay.Dispose();
			base.OnDispose();
		}

		/// <summary>
		/// Each state helper has a sync form that sends the event straight to the node's
		/// StateMachine and an _Async form that goes through SendEventAsync and returns its Task.
		/// </summary>
		private void Friend_item_Up()
		{
			_friend_item.StateMachine.SendEvent("up");
		}

		private Task Friend_item_Up_Async()
		{
			return SendEventAsync(_friend_item, "up");
		}

		private void Friend_item_Dis()
		{
			_friend_item.StateMachine.SendEvent("dis");
		}

		private Task Friend_item_Dis_Async()
		{
			return SendEventAsync(_friend_item, "dis");
		}

		private void Status_Offline()
		{
			_status.StateMachine.SendEvent("offline");
		}

		private Task Status_Offline_Async()
		{
			return SendEventAsync(_status, "offline");
		}

		private void Status_Online()
		{
			_status.StateMachine.SendEvent("online");
		}

		private Task Status_Online_Async()
		{
			return SendEventAsync(_status, "online");
		}

		private void Fb_icon_Off()
		{
			_fb_icon.StateMachine.SendEvent("off");
		}

		private Task Fb_icon_Off_Async()
		{
			return SendEventAsync(_fb_icon, "off");
		}

		private void Fb_icon_On()
		{
			_fb_icon.StateMachine.SendEvent("on");
		}

		private Task Fb_icon_On_Async()
		{
			return SendEventAsync(_fb_icon, "on");
		}

		private void Hourglass_Off()
		{
			_hourglass.StateMachine.SendEvent("off");
		}

		private Task Hourglass_Off_Async()
		{
			return SendEventAsync(_hourglass, "off");
		}

		private void Hourglass_On()
		{
			_hourglass.StateMachine.SendEvent("on");
		}

		private Task Hourglass_On_Async()
		{
			return SendEventAsync(_hourglass, "on");
		}

		private void Lock_icon_Off()
		{
			_lock_icon.StateMachine.SendEvent("off");
		}

		private Task Lock_icon_Off_Async()
		{
			return SendEventAsync(_lock_icon, "off");
		}

		private void Lock_icon_On()
		{
			_lock_icon.StateMachine.SendEvent("on");
		}

		private Task Lock_icon_On_Async()
		{
			return SendEventAsync(_lock_icon, "on");
		}

		protected override void InitializeComponents()
		{
			// Lookups go level by level: the checkbox from the root, the three sections from the
			// checkbox, then each section's children from that section, so each id is searched
			// only under its parent.
			_friend_item = _rootNode.FindById<CheckBoxNode>("friend_item");
			_avatar_text = _friend_item.FindById<ColorCorrectionNode>("avatar_text");
			_avatar_ph = _friend_item.FindById<ColorCorrectionNode>("avatar_ph");
			_overlay = _friend_item.FindById<ColorCorrectionNode>("overlay");
			_tooltip_ph = _friend_item.FindById<ContainerNode>("tooltip_ph");
			_name_txt = _avatar_text.FindById<MultilineTtfTextNode>("name_txt");
			_avatar_default = _avatar_text.FindById<SpriteNode>("avatar_default");
			_mc_placeholder = _avatar_ph.FindById<ContainerNode>("mc_placeholder");
			_status = _overlay.FindById<ControlNode>("status");
			_fb_icon = _overlay.FindById<ControlNode>("fb_icon");
			_hourglass = _overlay.FindById<ControlNode>("hourglass");
			_lock_icon = _overlay.FindById<ControlNode>("lock_icon");
			_icon_ph = _overlay.FindById<ContainerNode>("icon_ph");
			// Called after every field is assigned, so base initialization sees the overridden
			// node properties already bound.
			base.InitializeComponents();
		}
	}
}
