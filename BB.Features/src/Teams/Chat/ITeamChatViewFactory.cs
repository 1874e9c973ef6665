/*
 * Creates the chat screen and one template view per kind of chat row. The rows are sent, received
 * and unsent messages, member-action system messages, and welcome, new-message and gift-request
 * rows. Each method takes no arguments and returns a concrete view type, except the screen, which
 * is returned as an interface.
 */
using BB.Features.Teams.Chat.Views;

namespace BB.Features.Teams.Chat
{
    public interface ITeamChatViewFactory
    {
        ITeamChatView CreateChatView();

        TeamChatSentMessageTemplateView CreateTeamChatSentMessageTemplateView();

        TeamChatReceivedMessageTemplateView CreateTeamChatReceivedMessageTemplateView();

        TeamChatMessageIsNotSentView CreateTeamChatMessageIsNotSentView();

        TeamChatSystemMessageMemberActionView CreateTeamChatSystemMessageView();

        TeamChatWelcomeMessageView CreateTeamChatWelcomeMessageView();
        
        TeamChatSystemMessageNewView CreateNewMessageView();
        
        TeamGiftRequestMessageView CreateTeamChatGiftRequestMessageView();
    }
}
