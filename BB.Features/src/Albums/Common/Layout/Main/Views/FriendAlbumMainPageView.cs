/*
 * Main album page for viewing a friend's album. The title shows the friend's name from
 * AlbumSession, and a user avatar view sized to the "friends_frame" placeholder is added there.
 * The rules and wheel buttons are hidden. All three headers ignore the amount: normal and
 * view-only headers use the "friend_name" state, and completed uses "friend_complete". OnDispose
 * removes the avatar before the base teardown.
 */
using System;
using BB.Assets;
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.Features.Albums.Common.Layout.Main.Views.Components;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Albums.Common.Layout.Main.Views
{
	internal class FriendAlbumMainPageView : AlbumMainPageViewBase, IFriendAlbumMainPageView
	{
		/// <summary>
		/// Source of the user name written into every header.
		/// </summary>
		private readonly AlbumSession _albumSession;

		private readonly IControlComponentHolder _titleHolder;
		private readonly AbstractTextRendererNode _titleTextNode;
		private readonly AbstractTextRendererNode _subtitleTextNode;
		private readonly ContainerNode _userAvatarPlaceholder;

		private readonly IUserAvatarView _userAvatar;

		public FriendAlbumMainPageView(ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			Func<ContainerNode, IAlbumProgressComponent> albumProgressComponentFactory,
			Func<ContainerNode, IAlbumRecompleteComponent> albumRecompleteComponentFactory,
			IUserAvatarViewFactory userAvatarViewFactory,
			AlbumSession albumSession) : base(rootNode, contentManager, albumProgressComponentFactory, albumRecompleteComponentFactory)
		{
			_albumSession = albumSession;

			_titleHolder = _rootNode.FindById<IControlComponentHolder>("title");
			_titleTextNode = _rootNode.FindById<AbstractTextRendererNode>("tf_name");
			_subtitleTextNode = _rootNode.FindById<AbstractTextRendererNode>("tf_subtitle_friend");
			_userAvatarPlaceholder = _rootNode.FindById<ContainerNode>("friends_frame");

			// The avatar is sized to the placeholder's bounding rect and added as its child;
			// OnDispose removes it.
			_userAvatar = userAvatarViewFactory.Create(_userAvatarPlaceholder.BoundingRect.Size());
			_userAvatarPlaceholder.AddChild(_userAvatar);

			// These buttons are found here only to hide them, so this page offers neither.
			_rootNode.FindById<ButtonNode>("btn_rules").Hidden = true;
			_rootNode.FindById<ButtonNode>("btn_wheel").Hidden = true;
		}

		public void SetUser(UserAvatarViewModel model)
		{
			// The avatar view receives the model and handles how it is shown.
			_userAvatar.ViewModel = model;
		}

		public override void SetHeader(long amount)
		{
			SetHeaderInternal();
		}

		public override void SetCompletedHeader()
		{
			SetCompletedHeaderInternal();
		}

		/// <summary>
		/// View-only gets the same header as SetHeader; the amount is ignored.
		/// </summary>
		public override void SetViewOnlyHeader(long amount)
		{
			SetHeaderInternal();
		}

		protected override void OnDispose()
		{
			// The avatar is detached before the base dispose runs.
			_userAvatarPlaceholder.RemoveChild(_userAvatar);
			base.OnDispose();
		}

		private void SetHeaderInternal()
		{
			_titleHolder.ToState("friend_name");
			_titleTextNode.SetText(_albumSession.UserName);
		}

		private void SetCompletedHeaderInternal()
		{
			_titleHolder.ToState("friend_complete");
			_titleTextNode.SetText(_albumSession.UserName);
		}
	}
}
