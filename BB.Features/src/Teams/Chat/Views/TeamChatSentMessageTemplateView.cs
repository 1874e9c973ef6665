/*
 * A sent chat message item that adds nothing to the shared base: it shows a sent message model
 * through SetMessageData, so its text, time, size and avatar all come from
 * TeamChatMessageTemplateViewBase.
 */
using BB.Assets;
using BB.Features.Teams.Chat.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Glyph;
using Monosyne.Layouts.Elements;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.Teams.Chat.Views
{
    public class TeamChatSentMessageTemplateView : TeamChatMessageTemplateViewBase, IDataView<TeamChatSentMessageModel>
    {
        /// <summary>
        /// No nodes of its own are looked up; the base constructor does all the setup.
        /// </summary>
        public TeamChatSentMessageTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory) : base(rootNode, contentManager, avatarViewFactory, avatarViewModelFactory)
        {

        }
        
        public void SetData(TeamChatSentMessageModel model, int tag = 0)
        {
            SetMessageData(model);
        }
    }
}
