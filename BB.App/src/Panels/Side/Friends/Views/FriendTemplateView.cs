/*
 * Drives one friend card. SetData turns a FriendData into button and status states, the level text
 * and a fresh avatar view model, and clicks on the card button are re-raised through Clicked. The
 * avatar view is created once in the constructor, sized to the avatar placeholder, and kept as the
 * placeholder's child until OnDispose detaches and disposes it. InitializeComponents looks up the
 * node fields by id, and the constructor body reads them, so they must already be set when that
 * body runs.
 */
using System;
using System.Collections.Generic;
using BB.App.Panels.Side.Friends.Models;
using BB.Assets;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.UI.ModelView;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.App.Panels.Side.Friends.Views
{
	[SceneResource("builtin/hud/friends", "friend_template.object")]
	public class FriendTemplateView : UiControl, IFriendTemplateView, IScrollItem
	{
		private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
		private readonly IUserAvatarView _userAvatarView;

		private ButtonNode _friend_template_btn;
		private ContainerNode _avatar_placeholder;
		private ContainerNode _frame_placeholder;
		private ControlNode _status;
		private SpriteNode _xp_icon;
		private BitmapTextNode _num_level;
		private SoundNode _mc_sfxButtonSound;
		private SpriteNode _xp_icon_states;

		/// <summary>
		/// Starts with an empty handler, so the forwarding lambda can raise it without a null
		/// check.
		/// </summary>
		public event Action Clicked = () => { };

		public FriendTemplateView(ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			IUserAvatarViewFactory userAvatarViewFactory,
			IUserAvatarViewModelFactory userAvatarViewModelFactory
		)
			: base(rootNode, contentManager)
		{
			_userAvatarViewModelFactory = userAvatarViewModelFactory;
			// The whole card is exposed as a single view, its root node.
			Views = new[] {rootNode};
			_userAvatarView =
				userAvatarViewFactory.Create(_avatar_placeholder.BoundingRect.Size());
			_avatar_placeholder.AddChild(_userAvatarView);
			_friend_template_btn.Clicked += () => Clicked();
		}

		public IReadOnlyList<GameComponent> Views { get; }
		public Size ItemSize => Content.BoundingRect.Size();

		public void SetData(FriendData model, int tag = 0)
		{
			// An empty slot only switches the button to its empty state and returns, so the
			// status, level and avatar keep whatever an earlier call set.
			if (model.IsEmpty)
			{
				Friend_template_btn_Empty();
				return;
			}

			Friend_template_btn_Up();
			var vm = model.ViewModel;
			if (vm.IsOnline)
			{
				Status_Online();
			}
			else
			{
				Status_Offline();
			}

			_num_level.SetText(vm.Level.ToString());
			// A new avatar view model is built on every non-empty call, from the avatar model and
			// the frame id.
			_userAvatarView.ViewModel = _userAvatarViewModelFactory.Create(vm.Avatar, vm.AvatarFrameId);
		}

		protected override void OnDispose()
		{
			// The avatar view is detached before disposal, so the placeholder is not left holding
			// a disposed view.
			_avatar_placeholder.RemoveChild(_userAvatarView);
			_userAvatarView.Dispose();
		}

		private void Friend_template_btn_Empty() => _friend_template_btn.StateMachine.SendEvent("empty");

		private void Friend_template_btn_Up() => _friend_template_btn.StateMachine.SendEvent("up");

		private void Status_Offline() => _status.StateMachine.SendEvent("offline");

		private void Status_Online() => _status.StateMachine.SendEvent("online");

		protected override void InitializeComponents()
		{
			_friend_template_btn = _rootNode.FindById<ButtonNode>("friend_template_btn");
			_avatar_placeholder = _friend_template_btn.FindById<ContainerNode>("avatar_placeholder");
			_frame_placeholder = _friend_template_btn.FindById<ContainerNode>("frame_placeholder");
			_status = _friend_template_btn.FindById<ControlNode>("status");
			_xp_icon = _friend_template_btn.FindById<SpriteNode>("xp_icon");
			_num_level = _friend_template_btn.FindById<BitmapTextNode>("num_level");
			_mc_sfxButtonSound = _friend_template_btn.FindById<SoundNode>("mc_sfxButtonSound");
			_xp_icon_states = _friend_template_btn.FindById<SpriteNode>("xp_icon_states");
			base.InitializeComponents();
		}
	}
}
