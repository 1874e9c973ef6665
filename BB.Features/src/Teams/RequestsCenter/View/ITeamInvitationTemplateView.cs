/*
 * An invitation row in a scrollable list that exposes where its tooltip anchors.
 */
using BB.Features.Views.Components;
using Monosyne;

namespace BB.Features.Teams.RequestsCenter.View
{
    internal interface ITeamInvitationTemplateView : IScrollableListComponentElement
    {
        Vector2D TooltipPosition { get; }
    }
}
