namespace BB.Features.SocialNetwork.Friends.Communication
{
    /// <summary>
    /// The game server's own friends service, undecorated, for the decorators that delegate to it.
    /// </summary>
    public interface IBingoSocialNetworkCommunicationService : ISocialNetworkFriendsCommunicationService
    {
    }
}
