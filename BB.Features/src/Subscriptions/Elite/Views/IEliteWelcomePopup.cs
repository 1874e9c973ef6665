using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Subscriptions.Elite.Views
{
    /// <summary>
    /// Welcomes a player who joined the elite subscription.
    /// </summary>
    public interface IEliteWelcomePopup : IContentViewWithResult<Unit>, ICancallable
    {
    }
}
