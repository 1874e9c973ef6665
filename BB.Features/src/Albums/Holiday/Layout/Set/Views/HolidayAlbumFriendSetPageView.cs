/*
 * Set-page view used when looking at a friend's holiday album. It shows the friend's avatar and
 * name in place of the user's own controls.
 */
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Main.Views.Components;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using BB.Assets;

namespace BB.Features.Albums.Holiday.Layout.Set.Views
{
    internal class HolidayAlbumFriendSetPageView : HolidayAlbumSetPageViewBase, IHolidayAlbumFriendSetPageView
    {
        private readonly ContainerNode _userAvatarPlaceholder;
        private readonly IUserAvatarView _userAvatar;
        public HolidayAlbumFriendSetPageView(ContainerNode rootNode, IHierarchicContentManager contentManager, 
            IAlbumBindingFactory albumBindingFactory, 
            Func<ContainerNode,IAlbumRecompleteComponent> albumRecompleteComponentFactory,
            IUserAvatarViewFactory userAvatarViewFactory) : 
            base(rootNode, contentManager, albumBindingFactory, albumRecompleteComponentFactory)
        {
            // The avatar view is sized to the placeholder frame's bounding rectangle and added as
            // its child. The view is built once here, and SetUser later only swaps its view model.
            _userAvatarPlaceholder = _rootNode.FindById<ContainerNode>("friends_frame");
            _userAvatar = userAvatarViewFactory.Create(_userAvatarPlaceholder.BoundingRect.Size());
            _userAvatarPlaceholder.AddChild(_userAvatar);
            // The rules and wheel buttons are hidden for a friend's album.
            _rootNode.FindById<ButtonNode>("btn_rules").Hidden = true;
            _rootNode.FindById<ButtonNode>("btn_wheel").Hidden = true;
        }

        public void SetUser(string userName, UserAvatarViewModel model)
        {
            // The title control is switched to its friend state before the name text is set.
            TitleControl.ToState("friend_name");
            _rootNode.FindById<AbstractTextRendererNode>("tf_name").SetText(userName);
            _userAvatar.ViewModel = model;
        }

        public void SetAlbumSetName(string setName)
        {
            // The subtitle control is switched to its friend state before the set name is written.
            SubtitleControl.ToState("friend_subtitle");
            _rootNode.FindById<AbstractTextRendererNode>("txt").SetText(setName);
        }

        protected override void OnDispose()
        {
            // The avatar is removed from its placeholder before the base view runs its own
            // disposal.
            _userAvatarPlaceholder.RemoveChild(_userAvatar);
            base.OnDispose();
        }
    }
}
