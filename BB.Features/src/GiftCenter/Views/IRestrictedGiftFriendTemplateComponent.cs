namespace BB.Features.GiftCenter.Views
{
    /// <summary>
    /// The restricted status of a friend row in the gift center's friends list.
    /// </summary>
    public interface IRestrictedGiftFriendTemplateComponent : IRestrictedFriendTemplateComponent
    {
    }
}
