/*
 * Draws one cell of the friends grid: an avatar, a name, a checkbox and a selection mark. When the
 * table binds a model to a cell, SetData rebuilds the name and avatar only if the user id has
 * changed. The checkbox and mark are refreshed on every call. A checkbox click plays a sound and
 * animates the mark. Views and ItemSize expose the extracted layers and the cell size to the
 * scrolling table.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.Bsn.SyncFbFriends.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Bsn.SyncFbFriends.Views
{
    public class NewFriendsCenterSyncFbFriendTemplateView : UiControl, IDataView<FriendToSyncViewModel>, IScrollItem
    {
        private readonly IReadOnlyList<AbstractNode> _views;
        private readonly ContainerNode _avatarContainer;
        private readonly IUserAvatarView _userAvatarView;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly CheckBoxNode _selectedCheckBox;
        private readonly AbstractTextRendererNode _userName;
        private readonly IControlComponentHolder _selectedMark;
        private readonly System.IDisposable _extractLayer;
        private readonly ICommonSounds _sounds;

        private FriendToSyncViewModel _model;
        /// <summary>
        /// Holds the id of the last bound user. It starts as null, so the first SetData always
        /// builds the name and avatar.
        /// </summary>
        private string _currentUserId;

        public NewFriendsCenterSyncFbFriendTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUserAvatarViewFactory userAvatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory, ICommonSounds sounds)
            : base(rootNode, contentManager)
        {
            _avatarViewModelFactory = avatarViewModelFactory;
            _avatarContainer = rootNode.FindByIdAndVerify<ContainerNode>("avatar_placeholder");
            // The avatar view is sized to the placeholder and added as its child, and OnDispose
            // detaches it again.
            _userAvatarView = userAvatarViewFactory.Create(_avatarContainer.BoundingRect.Size());
            _avatarContainer.AddChild(_userAvatarView);
            
            _selectedCheckBox = rootNode.FindByIdAndVerify<CheckBoxNode>(id: "check");
            _userName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>(id: "txt_name");
            _selectedMark = _rootNode.FindByIdAndVerify<IControlComponentHolder>(id: "mark");

            _selectedCheckBox.Clicked += AnimateSelectItem;
            // Gives back a disposable for the extracted layers and, through the out parameter, the
            // nodes exposed as Views. The disposable is released in OnDispose.
            _extractLayer = _rootNode.ExtractLayersForScrollItem(out _views);
            _sounds = sounds;
        }

        public void SetData(FriendToSyncViewModel model, int tag = 0)
        {
            // Rebinding the same user, such as after a selection change, skips the text and avatar
            // work. Because only UserId is compared, a new name, level or online flag for the same
            // id is not shown.
            if(_currentUserId != model.UserId)
            {
                _model = model;
                
                _userName.SetTextInToBounds(model.Name);
                var indication = new SocialIndicationViewModel(UserAvatarIndicationType.Level, model.Level, _model.Online, false, false);
                _userAvatarView.ViewModel = _avatarViewModelFactory.Create(_model.Avatar, _model.FrameId, indication);
                _currentUserId = model.UserId;
            }
            
            // Selection is applied on every call through the resting states "static" or "hidden",
            // without animation. Clicks use the animated "show" or "hide" instead.
            _selectedCheckBox.Checked = model.Selected;
            SetupSelectItem();
        }

        public IReadOnlyList<GameComponent> Views => _views;
        public Size ItemSize => _rootNode.BoundingRect.Size();

        protected override void OnDispose()
        {
            _avatarContainer.RemoveChild(_userAvatarView);
            _extractLayer.Dispose();
            base.OnDispose();
        }
        
        private void AnimateSelectItem()
        {
            // Runs after the click, so Checked already holds the new value.
            _sounds.HandleCheckboxSound(_selectedCheckBox.Checked);
            _selectedMark.ToState(_selectedCheckBox.Checked ? "show" : "hide");
        }

        private void SetupSelectItem()
        {
            _selectedMark.ToState(_selectedCheckBox.Checked ? "static" : "hidden");
        }
    }
}
