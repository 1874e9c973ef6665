/*
 * Supplies the asset paths for the chat screen and for each kind of chat row: sent, received,
 * not-sent, system, welcome, new-messages marker and gift request.
 */
using BB.Features.Teams.Common;

namespace BB.Features.Teams.Chat {
    
    internal class TeamChatPathResolver : TeamsPathResolverBase, ITeamChatPathResolver {

        /// <summary>
        /// All paths are fixed strings in one asset directory, so moving an asset means editing its
        /// string here.
        /// </summary>
        public string ResolveTeamChatPath() => "dynamic/features/teams/home_screen/chat.object";
        public string ResolveSentMessageTemplatePath() => "dynamic/features/teams/home_screen/sceneSentTextItem.object";
        public string ResolveReceivedMessageTemplatePath() => "dynamic/features/teams/home_screen/sceneReceivedTextItem.object";
        public string ResolveNotSentTextItemTemplatePath() => "dynamic/features/teams/home_screen/notSentTextItem.object";
        public string ResolveSystemMessagePath() => "dynamic/features/teams/home_screen/chat_system_message.object";
        public string ResolveWelcomeMessageTemplatePath() => "dynamic/features/teams/home_screen/welcome_message_txt.object";
        public string ResolveNewMessagePath() => "dynamic/features/teams/home_screen/chat_message.object";
        public string ResolveGiftRequestMessagePath() => "dynamic/features/teams/home_screen/team_gift_request.object";
    }
}
