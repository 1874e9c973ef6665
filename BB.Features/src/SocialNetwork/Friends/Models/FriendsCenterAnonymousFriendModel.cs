namespace BB.Features.SocialNetwork.Friends.Models
{
    /// <summary>
    /// A pending invitation whose sender is not shown (the map friends tutorial's list of them).
    /// </summary>
    public class FriendsCenterAnonymousFriendModel
    {
    }
}
