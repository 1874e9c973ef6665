/*
 * Tooltip over a team member cell that shows one of three messages: the teams unlock level, the
 * minimum join level, or that the friend is already in a team. It plays bounce animations on show
 * and hide.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.Invite.View
{
    public class TeamInviteFriendsTeamMemberTooltip : OneWayTooltip, ITeamInviteFriendsTeamMemberTooltip
    {
        private readonly IControlComponentHolder _tooltipUserInfo;
        private readonly ControlNode _tooltipStates;
        private readonly AbstractTextRendererNode _unlockText;

        public TeamInviteFriendsTeamMemberTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager, inputManager)
        {
            _tooltipUserInfo = _rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip_user_info");
            _tooltipStates = _rootNode.FindByIdAndVerify<ControlNode>("lbl_states");
            _unlockText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("unlock_lvl");
        }

        /// <summary>
        /// Uses the whole root node's bounds as the tooltip's area.
        /// </summary>
        protected override Rectangle GetBoundingRect()
        {
            return _rootNode.BoundingRect;
        }
        
        /// <summary>
        /// Unlock and join share one level text node; only the state differs between them.
        /// </summary>
        public void SetUnlockTeamsLevel(int level)
        {
            _tooltipStates.ToState("unlock");
            _unlockText.SetText(level.ToString());
        }

        public void SetMinJoinLevel(int level)
        {
            _tooltipStates.ToState("join");
            _unlockText.SetText(level.ToString());
        }

        /// <summary>
        /// Leaves the level text untouched; only the state changes.
        /// </summary>
        public void SetFriendInTeam()
        {
            _tooltipStates.ToState("in_team");
        }

        /// <summary>
        /// The bounce state is set before the base show runs; OnHide does the same with
        /// "bounce_out".
        /// </summary>
        protected override void OnShow()
        {
            _tooltipUserInfo.ToState("bounce_in");
            base.OnShow();
        }

        protected override void OnHide()
        {
            _tooltipUserInfo.ToState("bounce_out");
            base.OnHide();
        }
    }
}
