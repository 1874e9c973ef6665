using BB.Features.FeaturedSystem.Actions.Handler;

namespace BB.Features.GiftCenter.FeaturedSystem
{
    /// <summary>
    /// Handles the API call action of an inbox item (a redemption) in place of the default API call
    /// handler.
    /// </summary>
    public interface IInboxApiCallActionHandler : IComponentActionHandler
    {
    }
}
