/*
 * Extends the shared game cycle member view with a placeholder node whose world position is
 * exposed as RulePosition. The two avatar factories are passed straight to the base constructor.
 */
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.MainTeamScreen.GameCycle.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Tools;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
    internal class TeamGameCyclePlayerView : TeamGameCycleMemberViewBase, ITeamGameCyclePlayerView
    {
        private readonly ContainerNode _rulePlaceholder;

        public TeamGameCyclePlayerView(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory,
            IUserAvatarViewModelFactory avatarViewModelFactory)
            : base(rootNode, contentManager, avatarViewFactory, avatarViewModelFactory)
        {
            _rulePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("rule4_tooltip_ph");
        }

        /// <summary>
        /// Read from the world transform on each access, so the value follows the node if it moves.
        /// </summary>
        public Vector2D RulePosition => _rulePlaceholder.TransformModel.WorldTransform.Position;
    }
}
