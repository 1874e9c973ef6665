/*
 * A fixed system chat item: the constructor puts the messages control into its New state once and
 * takes ItemSize from that control's bounding size, so the size never changes afterwards.
 */
using BB.Features.Teams.Chat.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.Chat.Views
{
    public class TeamChatSystemMessageNewView : TeamChatSystemMessageViewBase, IDataView<TeamChatSystemMessageNewModel>
    {
        public TeamChatSystemMessageNewView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode, contentManager)
        {
            var messageType = _rootNode.FindByIdAndVerify<ControlNode>(TeamChatAndGiftRequestConfig.Id.Messages);
            messageType.ToState(TeamChatAndGiftRequestConfig.MessagesState.New);
            ItemSize = messageType.BoundingRect.Size();
        }

        /// <summary>
        /// Nothing is read from the model, so every item of this type looks and measures the same.
        /// </summary>
        public void SetData(TeamChatSystemMessageNewModel model, int tag = 0)
        {
            //NOOP
        }
    }
}
