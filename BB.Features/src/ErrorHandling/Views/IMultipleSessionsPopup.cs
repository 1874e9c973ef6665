using BB.Assets;
using Monosyne;

namespace BB.Features.ErrorHandling.Views
{
    /// <summary>
    /// The popup shown when the account was opened in another session.
    /// </summary>
    public interface IMultipleSessionsPopup : IContentViewWithResult<Unit>
    {
    }
}
