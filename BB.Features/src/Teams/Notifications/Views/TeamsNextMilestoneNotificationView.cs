/*
 * Milestone notification view with a claim button that also switches a states component to the
 * milestone's level.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.Notifications.Views
{
    public class TeamsNextMilestoneNotificationView : TeamsClaimNotificationViewBase, ITeamsNextMilestoneNotificationView
    {
        private readonly IControlComponentHolder _milestoneStates;

        public TeamsNextMilestoneNotificationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _milestoneStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("cave_states");
        }

        public void SetMilestoneLevel(int milestoneLevel)
        {
            // The level number is formatted into the state name, so 4 selects level4.
            _milestoneStates.ToState($"level{milestoneLevel}");
        }
    }
}
