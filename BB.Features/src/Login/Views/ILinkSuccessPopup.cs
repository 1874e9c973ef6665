using BB.Assets;
using Monosyne;

namespace BB.Features.Login.Views
{
    /// <summary>
    /// The popup that tells the player the account was linked.
    /// </summary>
    public interface ILinkSuccessPopup : IContentViewWithResult<Unit>
    {
    }
}
