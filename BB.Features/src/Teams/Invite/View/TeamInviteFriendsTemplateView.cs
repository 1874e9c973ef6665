/*
 * One reusable cell of the invite friends list: SetData fills the avatar, name, level and checkbox
 * from a TeamInviteFriendsTemplateModel, and a checkbox click writes IsSelected back into that
 * model before telling the observer. The view's layers are pulled out for the scrollable list and
 * exposed as Views, so disposal handles each layer whether or not it still has a parent. ItemSize,
 * measured at construction, gives the list its cell size.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Features.Teams.Invite.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.Invite.View
{
    public class TeamInviteFriendsTemplateView : UiControl, IDataView<TeamInviteFriendsTemplateModel>, IScrollableListComponentElement
    {
        public IReadOnlyList<GameComponent> Views { get; }
        
        public Size ItemSize { get; }

        public ContainerNode TeamMemberTooltipPlaceholder { get; }

        public Vector2D Position => _rootNode.TransformModel.Position;

        private readonly IReadOnlyList<AbstractNode> _views;
        private readonly CheckBoxNode _selectedCheckBox;
        private readonly IControlComponentHolder _selectedMark;
        private readonly IControlComponentHolder _switcher;
        private readonly ContainerNode _avatarContainer;
        private readonly IUserAvatarView _userAvatarView;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly AbstractTextRendererNode _userName;
        private readonly IControlComponentHolder _levelStates;
        private readonly AbstractTextRendererNode _levelText;

        private ITeamInviteFriendsTemplateViewObserver _observer;
        private TeamInviteFriendsTemplateModel _model;

        public TeamInviteFriendsTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory)
            : base(rootNode, contentManager)
        {
            // Measured once from the root bounds, before the avatar is added.
            ItemSize = _rootNode.BoundingRect.Size();
            
            _avatarContainer = _rootNode.FindByIdAndVerify<ContainerNode>("avatar_placeholder");
            _selectedMark = _rootNode.FindByIdAndVerify<IControlComponentHolder>("mark");
            _selectedCheckBox = _rootNode.FindByIdAndVerify<CheckBoxNode>("check");
            _userName = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_name");
            _switcher = _rootNode.FindByIdAndVerify<IControlComponentHolder>("cb_switcher");
            _levelStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("level_condition");
            _levelText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("num_level");
            TeamMemberTooltipPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("team_member_tooltip_ph");
            _avatarViewModelFactory = avatarViewModelFactory;
            // The avatar is created at the placeholder's size and stays inside it until disposal.
            _userAvatarView = avatarViewFactory.Create(_avatarContainer.BoundingRect.Size());
            _avatarContainer.AddChild(_userAvatarView);
            _selectedCheckBox.Clicked += OnSelectClicked;
            // The layers go to _views and also back Views; OnDispose later disposes each of them.
            _rootNode.ExtractLayersForScrollItem(out _views);
            Views = _views;
        }

        /// <summary>
        /// Called each time the cell is reused for a model. Selection is applied before the lock,
        /// so an unselectable model ends up unchecked even if IsSelected is true, while the model
        /// itself keeps its IsSelected value.
        /// </summary>
        public void SetData(TeamInviteFriendsTemplateModel model, int tag = 0)
        {
            _model = model;
            var profile = model.Profile;
            _userAvatarView.ViewModel = _avatarViewModelFactory.Create(profile.Avatar, model.FrameId, profile.UserId);
            _userName.SetTextInToBounds(profile.UserName);
            SetSelectedMark(_model.IsSelected);
            SetLockedCheckbox(_model.IsSelectable);
            SetLevel();
        }

        /// <summary>
        /// Animates from the checkbox's current value using "show" and "hide", while SetData uses
        /// the non-animated "static" and "hidden" states.
        /// </summary>
        public void ShowSelectAnimation()
        {
            _selectedMark.ToState(_selectedCheckBox.Checked ? "show" : "hide");
        }

        public void SetObserver(ITeamInviteFriendsTemplateViewObserver observer)
        {
            _observer = observer;
        }

        public Vector2D GetRelativePosition(AbstractNode node)
        {
            return _rootNode.CalculateRelativePosition(node);
        }

        /// <summary>
        /// Clears the observer first so no later click is forwarded. Each layer is removed from its
        /// parent with dispose when it has one, and disposed directly otherwise.
        /// </summary>
        protected override void OnDispose()
        {
            _observer = null;
            foreach(var view in _views)
            {
                if (view.HasParent())
                {
                    view.RemoveFromParent(ComponentRemoveMode.Dispose);
                }
                else
                {
                    view.Dispose();
                }
            }
            _avatarContainer.RemoveChild(_userAvatarView, ComponentRemoveMode.Dispose);
            base.OnDispose();
        }

        private void OnSelectClicked()
        {
            // The model is updated from the checkbox before the observer hears of it, so observers
            // see the new IsSelected value.
            _model.IsSelected = _selectedCheckBox.Checked;
            // Null-conditional because the observer may not be set yet or may have been cleared by
            // OnDispose.
            _observer?.OnSelectClicked(_model, this);
        }

        private void SetSelectedMark(bool selected)
        {
            _selectedCheckBox.Checked = selected;
            _selectedMark.ToState(selected ? "static" : "hidden");
        }

        private void SetLockedCheckbox(bool selectable)
        {
            // An unselectable friend is forced to unchecked and its row is dimmed.
            if (!selectable)
            {
                SetSelectedMark(false);
            }

            _switcher.ToState(selectable ? "default" : "dimmed");
        }

        private void SetLevel()
        {
            _levelText.SetText(_model.Level.ToString());
            // The level text is set on every call; HasValidLevel only switches between the
            // "default" and "inactive" states.
            _levelStates.ToState(_model.HasValidLevel ? "default" : "inactive");
        }
    }
}
