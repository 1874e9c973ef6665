/*
 * Fills one friend-invitation row of a scrollable list and forwards its button clicks. The
 * constructor finds the named child nodes, puts an avatar view into the frame placeholder and
 * subscribes to the accept, decline and profile buttons. SetData stores the model, then calls the
 * subclass hooks for the name, the avatar view model and the profile-button state. It also picks
 * the background state and re-enables accept and decline. Clicks pass this view and the current
 * model to whatever Observer the owner has set, and OnDispose undoes the subscriptions and the
 * avatar attachment.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Bsn.Shared.Models;
using BB.Features.Bsn.Shared.Views;
using BB.Features.SocialNetwork.Friends.Models;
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
    public abstract class FriendsCenterInvitationElementTemplateViewBase : UiControl, IFriendsCenterInvitationElementTemplateView, IDataView<FriendsCenterInvitationElementDataModel>
    {
        private readonly IReadOnlyList<AbstractNode> _views;
        private readonly AbstractTextRendererNode _name;
        private readonly IUserAvatarView _avatarView;
        private readonly ContainerNode _framePlaceholder;

        /// <summary>
        /// The root node must implement IControlComponentHolder: the as-cast yields null otherwise,
        /// and the ToState call in SetData would then throw.
        /// </summary>
        private readonly IControlComponentHolder _rootStatedHolder;

        private readonly AbstractButtonNode _profileButton;
        private readonly AbstractButtonNode _acceptButton;
        private readonly AbstractButtonNode _declineButton;

        private FriendsCenterInvitationElementDataModel _model;
        
        /// <summary>
        /// SetData assigns this before any abstract hook runs, so subclasses can read it inside
        /// GetUserName, GetUserAvatarViewModel and SetProfileButton.
        /// </summary>
        protected FriendsCenterUserModel UserModel;
        public IFriendsCenterInvitationElementTemplateViewObserver Observer { get; set; }
        public IReadOnlyList<GameComponent> Views => _views;
        public Size ItemSize => Content.BoundingRect.Size();
        
        protected FriendsCenterInvitationElementTemplateViewBase(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager, 
            IUserAvatarViewFactory avatarViewFactory)
            : base(rootNode, contentManager)
        {
            _rootStatedHolder = rootNode as IControlComponentHolder;

            _name = rootNode.FindById<AbstractTextRendererNode>("txt_name").VerifyElementNotNull("txt_name");
            _framePlaceholder = rootNode.FindById<ContainerNode>("frame_placeholder").VerifyElementNotNull("placeholder_frame");
            
            // The avatar is sized once, from the placeholder's bounds at construction time.
            _avatarView = avatarViewFactory.Create(_framePlaceholder.BoundingRect.Size());
            _framePlaceholder.AddChild(_avatarView);
            
            _acceptButton = rootNode.FindById<AbstractButtonNode>("accept_btn").VerifyElementNotNull("accept_btn");
            _acceptButton.Clicked += OnAcceptClicked;

            _declineButton = rootNode.FindById<AbstractButtonNode>("decline_btn").VerifyElementNotNull("decline_btn");
            _declineButton.Clicked += OnDeclineClicked;

            _profileButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("profile_btn");
            _profileButton.Clicked += OnAvatarClicked;
            
            // Fills _views with the nodes the scroll list uses for this item; Views exposes them.
            rootNode.ExtractLayersForScrollItem(out _views);
        }
        
        protected abstract string GetUserName();
        protected abstract UserAvatarViewModel GetUserAvatarViewModel();
        protected abstract void SetProfileButton(FriendsCenterInvitationElementDataModel model);
        
        
        /// <summary>
        /// The order matters: the name and avatar hooks take no argument and read _model and
        /// UserModel, so both must be stored first. The tag argument is ignored.
        /// </summary>
        public void SetData(FriendsCenterInvitationElementDataModel model, int tag = 0)
        {
            _model = model;
            UserModel = _model.User;
            SetName(GetUserName());
            SetAvatar(GetUserAvatarViewModel());
            // IsColored true selects "user_block_gray", false selects "user_block".
            _rootStatedHolder.ToState(  model.IsColored ? "user_block_gray" : "user_block");
            SetProfileButton(model);
            // Every SetData re-enables accept and decline, so a view given new data after
            // DisableButtons becomes clickable again.
            EnableButtons();
            
        }

        /// <summary>
        /// Only accept and decline are affected; the profile button is driven by its own states.
        /// </summary>
        public void DisableButtons()
        {
            _acceptButton.Disabled = true;
            _declineButton.Disabled = true;
        }

        public void EnableButtons()
        {
            _acceptButton.Disabled = false;
            _declineButton.Disabled = false;
        }
        
        protected override void OnDispose()
        {
            _framePlaceholder.RemoveChild(_avatarView);
            _acceptButton.Clicked -= OnAcceptClicked;
            _declineButton.Clicked -= OnDeclineClicked;
            _profileButton.Clicked -= OnAvatarClicked;
            // Clearing Observer means any later click reaches no one.
            Observer = null;
            base.OnDispose();
        }
        
        /// <summary>
        /// The null-conditional call drops clicks that arrive before an Observer is set.
        /// </summary>
        private void OnAcceptClicked()
        {
            Observer?.OnAcceptClicked(this, _model);
        }

        private void OnDeclineClicked()
        {
            Observer?.OnDeclineClicked(this, _model);
        }
        
        private void OnAvatarClicked()
        {
            Observer?.OnAvatarClicked(this, _model);
        }
        

        /// <summary>
        /// Subclasses pick one of the profile button states "none", "up" or "disabled" from
        /// SetProfileButton.
        /// </summary>
        protected void HideProfileButton()
        {
            _profileButton.ToState("none");
        }

        protected void EnableProfileButton()
        {
            _profileButton.ToState("up");
        }

        protected void DisableProfileButton()
        {
            _profileButton.ToState("disabled");
        }
        
        private void SetName(string name)
        {
            _name.SetTextInToBounds(name);
        }

        private void SetAvatar(UserAvatarViewModel model)
        {
            _avatarView.ViewModel = model;
        }
    }
}
