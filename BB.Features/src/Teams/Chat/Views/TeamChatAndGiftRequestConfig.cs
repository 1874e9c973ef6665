namespace BB.Features.Teams.Chat.Views
{
    /// <summary>
    /// Node ids and states the chat's message views and the gift request's member slots look up in
    /// their scenes.
    /// </summary>
    internal static class TeamChatAndGiftRequestConfig
    {
        public static class Id
        {
            public const string Messages = "messages_states";
            public const string MainLayout = "main_layout";
            public const string Message = "messageTxt";
            public const string ChatAvatar = "avatar_ph";
            public const string MemberAvatar = "avatar_ph";
            public const string MemberText = "user_name_txt";
        }

        public static class MessagesState
        {
            public const string New = "new_message";
        }
    }
}
