/*
 * Shared goal notification view that adds nothing to the claim base's button and show-hide
 * behaviour.
 */
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.Notifications.Views
{
    public class TeamsSharedGoalNotificationView : TeamsClaimNotificationViewBase, ITeamsSharedGoalNotificationView
    {
        public TeamsSharedGoalNotificationView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }
    }
}
