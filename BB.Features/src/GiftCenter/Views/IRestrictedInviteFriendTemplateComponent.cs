namespace BB.Features.GiftCenter.Views
{
    /// <summary>
    /// The restricted status of a friend row in the invite friends list.
    /// </summary>
    public interface IRestrictedInviteFriendTemplateComponent : IRestrictedFriendTemplateComponent
    {
    }
}
