namespace BB.Features.Teams.Chat
{
    /// <summary>
    /// Provides the paths for the assets required by the team chat
    /// </summary>
    public interface ITeamChatPathResolver
    {
        /// <summary>
        /// Resolves team chat main page path
        /// </summary>
        string ResolveTeamChatPath();

        /// <summary>
        /// Stub for path of the template path for sent message.
        /// </summary>
        /// <returns>Path of the template path for sent message.</returns>
        string ResolveSentMessageTemplatePath();

        /// <summary>
        /// Stub for path of the template path for received message.
        /// </summary>
        /// <returns>Path of the template path for received message.</returns>
        string ResolveReceivedMessageTemplatePath();

        /// <summary>
        /// Stub for path of the template path for not sent text item.
        /// </summary>
        /// <returns>Path of the template path for not sent text item.</returns>
        string ResolveNotSentTextItemTemplatePath();

        /// <summary>
        /// Stub for path of the template path for system message.
        /// </summary>
        /// <returns>Path of the template path for system message.</returns>
        string ResolveSystemMessagePath();

        /// <summary>
        /// Stub for path of the template path of welcome message.
        /// </summary>
        /// <returns>Path of the template path for welcome message.</returns>
        string ResolveWelcomeMessageTemplatePath();

        /// <summary>
        /// Stub for path of the template path for "New" message.
        /// </summary>
        /// <returns>Path of the template path for "New" message.</returns>
        string ResolveNewMessagePath();

        /// <summary>
        /// Stub for path of the template path for the gift request bundle.
        /// </summary>
        /// <returns>Path of the gift request message.</returns>
        string ResolveGiftRequestMessagePath();
    }
}
