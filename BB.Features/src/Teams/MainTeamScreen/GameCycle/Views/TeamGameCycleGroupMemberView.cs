/*
 * Shows one mate inside a members group as an avatar plus a score. The constructor finds the
 * placeholder, layout and score nodes by id and adds an avatar view sized to the placeholder.
 * SetData fills in the avatar and score, and disposal takes the avatar back out of the
 * placeholder.
 */
using BB.Assets;
using BB.Features.Teams.Common.Models;
using BB.MonosyneExt;
using BB.Utils;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using Monosyne.Layouts;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Content;

using DisposableOwner = ContentSystem.Scenes.IDisposableOwner;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views {
    class TeamGameCycleGroupMemberView : UiControl, ITeamGameCycleGroupMemberView {
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IUserAvatarView _userAvatarView;
        private readonly ContainerNode _avatarContainer;
        private readonly AbstractTextRendererNode _userScoreText;
        
        public TeamGameCycleGroupMemberView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory) : base(rootNode, contentManager) {
            _avatarViewModelFactory = avatarViewModelFactory;
            
            _avatarContainer = rootNode.FindByIdAndVerify<ContainerNode>("avatar_placeholder");
            
            // The avatar view is sized from the placeholder's bounding rectangle at construction
            // time.
            _userAvatarView = avatarViewFactory.Create(_avatarContainer.BoundingRect.Size());

            _avatarContainer.AddChild(_userAvatarView);

            LayoutElementInterface = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("user_container").LayoutElement;
            _userScoreText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_score");
        }

        public ILayoutElement LayoutElementInterface { get; }
        
        public virtual void SetData(TeamMemberModel model) {
            _userAvatarView.ViewModel = _avatarViewModelFactory.Create(model.Avatar);
            // Shows PersonalGoalProgress with comma separators rather than VisualProgress, which
            // the view factory may have replaced with a group position.
            _userScoreText.SetText(model.PersonalGoalProgress.ToCommaSeparatedString());
        }

        protected override void OnDispose()
        {
            // Detaches the avatar from its placeholder before the base disposal runs.
            _avatarContainer.RemoveChild(_userAvatarView as UiControl);
            base.OnDispose();
        }
    }
}
