/*
 * Draws one cell of the avatar grid and is bound to a SelectAvatarViewModel as that model's
 * observer. SetData moves the observer link from the previous model to the new one. The public
 * On...Changed methods then switch the check icon, the frame button, the background, the social
 * and guest icons and the avatar picture. A click on the frame is handed back to the bound model,
 * whose Clicked event the scroll component subscribes to. Dispose removes the click hook, the
 * avatar child and the observer link.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.EditProfile.Avatar.Models;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.EditProfile.Avatar.Views
{
    public class SelectAvatarTemplateView
        : UiControl,
          ISelectAvatarTemplateView
    {
        private readonly ContainerNode _framePlaceholder;
        private readonly AbstractButtonNode _frameButton;
        private readonly IControlComponentHolder _checkIconStates;
        private readonly IControlComponentHolder _backgroundStates;
        private readonly IControlComponentHolder _socialIconStates;
        private readonly IControlComponentHolder _guestIconStates;
        /// <summary>
        /// Layers pulled out of the root for the scroll table and exposed through Views.
        /// </summary>
        private readonly IReadOnlyList<AbstractNode> _views;
        private readonly User.Avatar.Views.IUserAvatarView _avatarView;
        private readonly User.Avatar.IUserAvatarViewModelFactory _avatarViewModelFactory;

        private SelectAvatarViewModel _viewModel;

        public SelectAvatarTemplateView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory,
            User.Avatar.IUserAvatarViewModelFactory avatarViewModelFactory)
            : base(rootNode, contentManager)
        {
            _framePlaceholder = _rootNode.FindById<ContainerNode>("placeholder_frame");
            _frameButton = _rootNode.FindById<AbstractButtonNode>("frame_button");
            _checkIconStates = _rootNode.FindById<IControlComponentHolder>("check_icon");
            _backgroundStates = _rootNode.FindById<IControlComponentHolder>("background");
            _socialIconStates = _rootNode.FindById<IControlComponentHolder>("social_icon");
            _guestIconStates = _rootNode.FindById<IControlComponentHolder>("guest_icon");

            _avatarViewModelFactory = avatarViewModelFactory;
            // The avatar picture is created at the placeholder's size and stays inside it until
            // dispose.
            _avatarView = avatarViewFactory.Create(_framePlaceholder.BoundingRect.Size());
            _framePlaceholder.AddChild(_avatarView);

            _rootNode.ExtractLayersForScrollItem(out _views);
            
            _frameButton.Clicked += OnClicked;
        }

        public IReadOnlyList<GameComponent> Views => _views;
        public Size ItemSize => _rootNode.BoundingRect.Size();

        /// <summary>
        /// tag is not used. The old model is detached first, so it no longer updates this cell once
        /// the cell is bound to another model.
        /// </summary>
        public void SetData(SelectAvatarViewModel viewModel, int tag = 0)
        {
            RevokeObserver();
            viewModel.Observer = this;
            _viewModel = viewModel;
        }
        
        public void OnCheckedChanged(bool @checked)
        {
            _checkIconStates.ToState(@checked ? "check" : "default");
        }

        public void OnSelectedChanged(bool selected)
        {
            // "selected" marks the chosen cell; "up" is the normal state.
            _frameButton.ToState(selected ? "selected" : "up");
        }

        public void OnSocialConnectChanged(bool active)
        {
            // The "facebook" background marks the social-connect cell.
            _backgroundStates.ToState(active ? "facebook" : "default");
        }

        /// <summary>
        /// Null shows the guest icon with no picture. Type None hides the picture and leaves the
        /// guest and social icons at default. Any other type shows the picture, with the social
        /// icon on for Facebook avatars.
        /// </summary>
        public void OnModelChanged(UserAvatarModel avatar)
        {
            if (avatar == null)
            {
                _guestIconStates.ToState("show");
                _socialIconStates.ToState("default");
                _framePlaceholder.Hidden = true;
                return;
            }
            
            _guestIconStates.ToState("default");
            _socialIconStates.ToState(avatar.Type == UserAvatarType.Facebook ? "facebook" : "default");
            if (avatar.Type == UserAvatarType.None)
            {
                _framePlaceholder.Hidden = true;
                return;
            }
            
            _framePlaceholder.Hidden = false;
            _avatarView.ViewModel = _avatarViewModelFactory.Create(avatar);
        }

        protected override void OnDispose()
        {
            _frameButton.Clicked -= OnClicked;
            _framePlaceholder.RemoveChild(_avatarView);
            RevokeObserver();
            base.OnDispose();
        }

        private void RevokeObserver()
        {
            // Clears the link only if the model still points here, so a model already bound to
            // another cell keeps that cell.
            if (_viewModel != null && _viewModel.Observer == this)
            {
                _viewModel.Observer = null;
            }
        }

        private void OnClicked()
        {
            // Needs SetData to have run first, because _viewModel is null until then.
            _viewModel.RaiseClicked();
        }
    }
}
