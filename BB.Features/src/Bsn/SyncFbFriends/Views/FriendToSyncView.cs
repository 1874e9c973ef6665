/*
 * Renders one row of the friend-sync list: avatar, name, online status and a checkbox that mirrors
 * the model's Selected flag. The constructor finds its child nodes by id and places a newly
 * created avatar view into the placeholder. It also extracts the layers that Views exposes to the
 * scroll list. SetData can be called repeatedly on the same row and rebuilds the heavier parts
 * only when the user id changes.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;
using Monosyne.Utils;

namespace BB.Features.Bsn.SyncFbFriends.Views
{
    public class FriendToSyncView : UiControl, IDataView<Models.FriendToSyncViewModel>, IScrollItem
    {
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IUserAvatarView _userAvatarView;
        private readonly MultilineTtfTextNode _name;
        private readonly CheckBoxNode _selectNode;
        private readonly IControlComponentHolder _onlineStatus;
        private readonly IReadOnlyList<AbstractNode> _views;
        /// <summary>
        /// Id of the model last drawn. It lets SetData skip rebuilding the name, avatar and status
        /// when the same friend is set again.
        /// </summary>
        private string _currentUserId;

        public FriendToSyncView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUserAvatarViewFactory avatarViewFactory,
            IUserAvatarViewModelFactory avatarViewModelFactory) : base(rootNode, contentManager)
        {
            _avatarViewModelFactory = avatarViewModelFactory;
            var placeholder = rootNode.FindByIdAndVerify<ContainerNode>("mc_placeholder");
            // The avatar view is sized from the placeholder's bounding rectangle.
            _userAvatarView = avatarViewFactory.Create(placeholder.BoundingRect.Size());
            placeholder.AddChild(_userAvatarView);
            _name = rootNode.FindByIdAndVerify<MultilineTtfTextNode>("name_txt");
            _selectNode = rootNode.FindByIdAndVerify<CheckBoxNode>("friend_item");
            _onlineStatus = rootNode.FindByIdAndVerify<IControlComponentHolder>("status");
            ((ContainerNode) rootNode).ExtractLayersForScrollItem(out _views);
        }

        public void SetData(Models.FriendToSyncViewModel model, int tag = 0)
        {
            // A new user id refreshes the name, avatar and status. The checkbox below is set on
            // every call, so a selection toggle is redrawn without rebuilding the avatar.
            if (_currentUserId != model.UserId)
            {
                _name.SetTrimmedText(model.Name);
                var indication = new SocialIndicationViewModel(UserAvatarIndicationType.SocialIcon, 0, model.Online, true);
                _userAvatarView.ViewModel = _avatarViewModelFactory.Create(model.Avatar, -1, indication);
                _currentUserId = model.UserId;
                _onlineStatus.ToState(model.Online ? "online" : "offline");
            }

            _selectNode.Checked = model.Selected;
        }

        public IReadOnlyList<Monosyne.Components.GameComponent> Views => _views;
        /// <summary>
        /// Row size reported to the scroll list, taken from the content's bounding rectangle.
        /// </summary>
        public Size ItemSize => Content.BoundingRect.Size();
    }
}
