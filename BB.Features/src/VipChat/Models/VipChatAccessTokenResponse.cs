namespace BB.Features.VipChat.Models
{
    /// <summary>
    /// The server's answer to the VIP chat access token request.
    /// </summary>
    public class VipChatAccessTokenResponse
    {
        /// <summary>The token the chat window is opened with.</summary>
        public string access_token;
    }
}
