/*
 * Plain data holders for the game cycle screen. One class describes a group of team members that
 * share a track position and the index of the milestone they reached. The other holds one member's
 * tooltip data, pairing a user id with its tooltip container and whether that member belongs to a
 * group.
 */
using System.Collections.Generic;
using BB.Features.Teams.Common.Models;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Models
{
    internal class TeamMembersGroupModel
    {
        public float Position;
        public int ReachedMilestoneIndex;
        public List<TeamMemberModel> Members;

        public TeamMembersGroupModel(float position, int reachedMilestoneIndex, List<TeamMemberModel> members)
        {
            Position = position;
            ReachedMilestoneIndex = reachedMilestoneIndex;
            Members = members;
        }
    }

    internal class TeamMemberTooltipViewModel
    {
        public readonly string UserId;
        public readonly ContainerNode TooltipContainer;
        public readonly bool IsGroupMember;

        public TeamMemberTooltipViewModel(string userId, ContainerNode tooltipContainer, bool isGroupMember)
        {
            UserId = userId;
            TooltipContainer = tooltipContainer;
            IsGroupMember = isGroupMember;
        }
    }
}
