using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    /// <summary>
    /// Popup describing how the piggy works.
    /// </summary>
    public interface IPiggyInstructionPopup : IPiggyDataContentView, IContentViewWithResult<Unit>, ICancallable
    {
    }
}
