/*
 * Picks a member tooltip position by splitting the table viewport height into thirds and checking
 * which third the template's Y falls in. Y is measured relative to the members container.
 */
using BB.Features.Teams.CommonModules.MemberTooltip.Models;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.Common.Views
{
    internal class TeamMembersTableComponent
    {
        private readonly ContainerNode _membersContainer;
        private readonly TableNode _membersTable;

        public TeamMembersTableComponent(ContainerNode membersContainer, TableNode membersTable)
        {
            _membersContainer = membersContainer;
            _membersTable = membersTable;
        }
        
        public TeamMemberTooltipTemplatePosition GetTemplatePosition(IScrollableListComponentElement template)
        {
            float relatedPointY = template.GetRelativePosition(_membersContainer).Y;
            // For example, a viewport 600 high gives segments of 200. Y 150 is Top, Y 399 is
            // Center, and Y 400 or more, even beyond the viewport, is Bottom. Negative Y is Top.
            float segmentSize = _membersTable.ViewportSize.Height / 3f;
            float bottomPosition = segmentSize * 2;
            if (relatedPointY < segmentSize)
            {
                return TeamMemberTooltipTemplatePosition.Top;
            }

            if (relatedPointY < bottomPosition)
            {
                return TeamMemberTooltipTemplatePosition.Center;
            }

            return TeamMemberTooltipTemplatePosition.Bottom;
        }
    }
}
