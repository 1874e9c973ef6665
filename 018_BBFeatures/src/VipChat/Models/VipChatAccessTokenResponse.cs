namespace BB.Features.VipChat.Models
{
    /// <summary>
    /// The server's answer to the VIP chat access token request.
    /// </summary>
    public class VipChatAccessTokenResponse
    {
    }
}
