/*
 * Shows one user's request to join a team as a reusable row, with approve and decline buttons that
 * raise events carrying the current model. The constructor finds the nodes by id and places an
 * avatar view sized to its placeholder. SetData updates the approve state, the name and the avatar
 * on each call.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Teams.RequestsCenter.Models;
using BB.Features.User.Avatar;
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

namespace BB.Features.Teams.RequestsCenter.View
{
    public class TeamRequestTemplateView : UiControl, IDataView<TeamRequestTemplateModel>, IScrollItem, ITeamRequestTemplateView
    {
        /// <summary>
        /// Both events start with empty handlers, so they can be raised without a null check.
        /// </summary>
        public event Action<TeamRequestTemplateModel> AcceptButtonClicked = (model) => { };
        public event Action<TeamRequestTemplateModel> DeclineButtonClicked = (model) => { };

        /// <summary>
        /// Tooltip anchor read in world coordinates from the admin tooltip placeholder.
        /// </summary>
        public Vector2D TeamIsFullTooltipPosition => _adminPlaceholder.TransformModel.WorldTransform.Position;

        private readonly IReadOnlyList<AbstractNode> _views;
        private readonly AbstractTextRendererNode _userName;
        private readonly ContainerNode _avatarPlaceholder;
        private readonly ContainerNode _adminPlaceholder;
        private readonly IUserAvatarView _userAvatarView;
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        private readonly AbstractButtonNode _approveButtonNode;
        /// <summary>
        /// The model last given to SetData; both button handlers read it at click time.
        /// </summary>
        private TeamRequestTemplateModel _model;


        public TeamRequestTemplateView(ContainerNode rootNode, IUserAvatarViewFactory userAvatarViewFactory,
            IUserAvatarViewModelFactory userAvatarViewModelFactory, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            // Moves the row's layers into _views, which Views hands to the scrolling list.
            rootNode.ExtractLayersForScrollItem(out _views);
            Views = _views;

            _approveButtonNode = _rootNode.FindByIdAndVerify<AbstractButtonNode>("approve_btn");
            _approveButtonNode.Clicked += () => AcceptButtonClicked(_model);

            var declineButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("decline_btn");
            declineButton.Clicked += () => DeclineButtonClicked(_model);

            _userAvatarViewModelFactory = userAvatarViewModelFactory;

            _userName = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_name_txt");
            _avatarPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("avatar_placeholder");
            _adminPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("admin_tooltip_ph");
            // The avatar view is created at the placeholder's bounding size and then added into
            // that placeholder.
            _userAvatarView = userAvatarViewFactory.Create(_avatarPlaceholder.BoundingRect.Size());
            _avatarPlaceholder.AddChild(_userAvatarView);
        }

        /// <summary>
        /// Approval is switched to "disabled" or back to "up" on every call, so a reused row
        /// follows the current model.
        /// </summary>
        public void SetData(TeamRequestTemplateModel model, int tag = 0)
        {
            _model = model;

            if (!model.IsEnableApprove)
            {
                _approveButtonNode.ToState("disabled");
            }
            else
            {
                _approveButtonNode.ToState("up");
            }

            // The user name is set with SetTextInToBounds rather than a fixed character limit.
            _userName.SetTextInToBounds(model.Name);
            // A fresh avatar view model is built from the avatar and frame id on every call.
            _userAvatarView.ViewModel = _userAvatarViewModelFactory.Create(model.Avatar, model.FrameId);
        }


        public IReadOnlyList<Monosyne.Components.GameComponent> Views { get; }

        public Size ItemSize => _rootNode.BoundingRect.Size();

        protected override void OnDispose()
        {
            // The avatar view is removed from its placeholder with its descendants disposed before
            // base disposal runs.
            _avatarPlaceholder.RemoveChild(_userAvatarView, ComponentRemoveMode.DisposeDescendants);
            base.OnDispose();
        }
    }
}
