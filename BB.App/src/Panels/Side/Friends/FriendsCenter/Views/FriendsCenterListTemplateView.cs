/*
 * Shows one friend tile with an avatar. The constructor finds the avatar placeholder and the tile
 * button, collects the item's layers for the scroll list and adds an avatar view sized to the
 * placeholder. The two SetData overloads allow different avatar indication flags, build an
 * indication model from them, then share SetDataInternal. SetDataInternal sets the avatar view
 * model and the button's "up" state, or the "empty" state for a null model.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Bsn;
using BB.Features.SocialNetwork.Friends.Models;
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

namespace BB.App.Panels.Side.Friends.FriendsCenter.Views
{
    public class FriendsCenterListTemplateView : UiControl, IDataView<FriendsCenterUserModel>, IDataView<FriendCenterMiztyModel>
    {
        private readonly AbstractButtonNode _buttonNode;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;

        private readonly IUserAvatarView _userAvatarView;
        
        public FriendsCenterListTemplateView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory,
            IUserAvatarViewModelFactory avatarViewModelFactory,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings) : base(rootNode, contentManager)
        {
            var avatarPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("frame_placeholder");
            _buttonNode = _rootNode.FindByIdAndVerify<AbstractButtonNode>("friend_template_btn");
            _rootNode.ExtractLayersForScrollItem(out var views);
            Views = views;
            
            _avatarViewModelFactory = avatarViewModelFactory;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _userAvatarView = avatarViewFactory.Create(avatarPlaceholder.BoundingRect.Size());
            avatarPlaceholder.AddChild(_userAvatarView);
        }

        /// <summary>
        /// Assigned once in the constructor from the extracted layers.
        /// </summary>
        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize => _rootNode.BoundingRect.Size();

        public void SetData(FriendsCenterUserModel model, int tag = 0)
        {
            // Mobile and fan indications are always allowed. Facebook is added only when neither
            // internal-only friends nor disabled Facebook features apply, and sync only when a
            // sync phase is on. With both Facebook conditions clear and sync on, the result is
            // IsMobile | IsFan | IsFacebook | IsSync.
            var allowedIndications = UserAvatarIndicationType.IsMobile | UserAvatarIndicationType.IsFan;
            if (!_bingoSocialNetworkSettings.IsOnlyInternalFriendsFeatureActive &&
                !_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled)
            {
                allowedIndications |= UserAvatarIndicationType.IsFacebook;
            }
            if (_bingoSocialNetworkSettings.IsAnyFriendsSyncPhaseEnabled)
            {
                allowedIndications |= UserAvatarIndicationType.IsSync;
            }
            
            var indicationModel = model.ToIndicationModel(allowedIndications);

            SetDataInternal(model, indicationModel);
        }
        
        public void SetData(FriendCenterMiztyModel model, int tag = 0)
        {
            // This overload allows only the mobile indication, whatever the settings say.
            var indicationModel = ((FriendsCenterUserModel)model).ToIndicationModel(UserAvatarIndicationType.IsMobile);
            SetDataInternal(model, indicationModel);
        }

        private void SetDataInternal(FriendsCenterUserModel model, SocialIndicationViewModel indicationModel)
        {
            // A null model only switches the button to "empty"; the avatar keeps its previous view
            // model.
            if (model == null)
            {
                _buttonNode.ToState("empty");
                return;
            }
            
            var userModel = model.Profile;
            // The avatar image comes from the profile, the frame comes from the model itself, and
            // the indications are the ones filtered above.
            _userAvatarView.ViewModel = _avatarViewModelFactory.Create(userModel.Avatar, model.FrameId, indicationModel);
            _buttonNode.ToState("up");
        }
    }
}
