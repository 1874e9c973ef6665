/*
 * A system chat item announcing a member action. The constructor finds the layout, the name text
 * and the state control. SetData first switches the state control to match the action type, then
 * sets the text and measures the layout to fill ItemSize.
 */
using System;
using BB.Assets;
using BB.Features.Teams.Chat.Common;
using BB.Features.Teams.Chat.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Content;
using Monosyne.Layouts.Elements;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne;

namespace BB.Features.Teams.Chat.Views
{
    public class TeamChatSystemMessageMemberActionView : TeamChatSystemMessageViewBase, IDataView<TeamChatSystemMessageMemberActionModel>
    {
        private readonly AbstractTextRendererNode _memberName;
        private readonly ControlNode _messageType;
        private readonly LinearLayoutGroupNode _mainLayout;

        public TeamChatSystemMessageMemberActionView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode, contentManager)
        {
            _mainLayout = _rootNode.FindByIdAndVerify<LinearLayoutGroupNode>("system_messages");
            _memberName = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_name_txt");
            _messageType = _rootNode.FindByIdAndVerify<ControlNode>("messages_states");
        }

        public void SetData(TeamChatSystemMessageMemberActionModel modelBase, int tag = 0)
        {
            Setup(modelBase.Type);
            // The model's Message is placed in the node found by the user-name id.
            _memberName.SetText(modelBase.Message);
            
            // Measuring comes last so that the chosen state and the new text are both in place;
            // the casts truncate fractional sizes.
            _mainLayout.AbstractLayoutGroup.GetElementInfo(out ElementInfo info);
            var height = (int) info.Height.PrefferedSize;
            var width = (int) info.Width.PrefferedSize;
            // itemSize стали делать всякий раз при переиспользовании фрейма
            ItemSize = new Size(width, height);
        }

        private void Setup(TeamsSystemMessageMemberActionType type)
        {
            // Each of the three handled action types maps to one state of the messages_states
            // control; for example, LeaveMember maps to "left_message".
            switch (type)
            {
                case TeamsSystemMessageMemberActionType.JoinMember:
                    _messageType.ToState("join_message");
                    break;
                case TeamsSystemMessageMemberActionType.LeaveMember:
                    _messageType.ToState("left_message");
                    break;
                case TeamsSystemMessageMemberActionType.BecomeTeamLeader:
                    _messageType.ToState("become_leader");
                    break;
                default:
                    // Any other value throws, so SetData fails before the text or ItemSize
                    // changes.
                    throw new ArgumentOutOfRangeException($"Cannot handle type {type}");
            }
        }
    }
}
