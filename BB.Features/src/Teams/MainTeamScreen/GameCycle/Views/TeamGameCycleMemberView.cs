/*
 * Member views for the game-cycle map. The abstract base shows a member's avatar, progress bar and
 * comma-separated score, and the concrete view adds an info button. The base creates its avatar
 * view once in the constructor, only swaps the view model in SetData, and removes the view again
 * on disposal. The concrete SetData subscribes the info button before filling the base data. A
 * click then raises OnTeamMemberClicked with the member's id and tooltip placeholder.
 */
using BB.Assets;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.MainTeamScreen.GameCycle.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
    internal class TeamGameCycleMemberView : TeamGameCycleMemberViewBase, ITeamGameCycleMemberView
    {
        public event System.Action<TeamMemberTooltipViewModel> OnTeamMemberClicked = _ => { };

        private readonly Monosyne.Scene.V3.Widgets.AbstractButtonNode _infoButton;
        private readonly ContainerNode                                _tooltipContainer;

        public TeamGameCycleMemberView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory) : base(
            rootNode, contentManager, avatarViewFactory, avatarViewModelFactory)
        {
            _infoButton = rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("info_btn");
            _tooltipContainer = rootNode.FindByIdAndVerify<ContainerNode>("tooltip_ph");
        }

        public override void SetData(TeamMemberModel model, int target)
        {
            // The handler captures model, so a click reports the member passed to this call, and
            // each further call adds another handler. This passes false where the group tooltip
            // passes true.
            _infoButton.Clicked += () =>
                OnTeamMemberClicked.Invoke(new TeamMemberTooltipViewModel(model.UserId, _tooltipContainer, false));
            base.SetData(model, target);
        }
    }

    internal abstract class TeamGameCycleMemberViewBase : BB.Assets.UiControl
    {
        public ContainerNode BoundingContainer { get; }
        private readonly BB.Features.User.Avatar.IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly BB.Features.User.Avatar.Views.IUserAvatarView       _userAvatarView;
        private readonly Monosyne.Scene.V3.ContainerNode                     _avatarContainer;
        private readonly Monosyne.Scene.V3.Widgets.ProgressBarNode           _userProgress;
        private readonly Monosyne.Scene.V3.AbstractTextRendererNode          _userScore;

        protected TeamGameCycleMemberViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory) : base(
            rootNode, contentManager)
        {
            _avatarViewModelFactory = avatarViewModelFactory;
            _userProgress           = rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.ProgressBarNode>("user_progress");
            _userScore              = rootNode.FindByIdAndVerify<Monosyne.Scene.V3.AbstractTextRendererNode>("user_score");
            _avatarContainer        = rootNode.FindByIdAndVerify<ContainerNode>("avatar_placeholder");
            // Sized from the placeholder's bounding rectangle at construction time, not at
            // SetData.
            _userAvatarView         = avatarViewFactory.Create(_avatarContainer.BoundingRect.Size());
            _avatarContainer.AddChild(_userAvatarView);
            BoundingContainer       = rootNode.FindByIdAndVerify<ContainerNode>("user");
        }

        public virtual void SetData(TeamMemberModel model, int target)
        {
            _userAvatarView.ViewModel   = _avatarViewModelFactory.Create(model.Avatar);
            _userProgress.Numeric.Max   = target;
            // The bar shows VisualProgress while the text shows PersonalGoalProgress, so the two
            // can differ.
            _userProgress.Numeric.Value = model.VisualProgress;
            _userScore.SetText(model.PersonalGoalProgress.ToCommaSeparatedString());
        }

        protected override void OnDispose()
        {
            // Detaches the avatar view created in the constructor from its placeholder before the
            // base cleanup runs.
            _avatarContainer.RemoveChild(_userAvatarView);
            base.OnDispose();
        }
    }
}
