using BB.Assets;
using Monosyne;

namespace BB.Features.Coloring.Common.Win.Views
{
    /// <summary>
    /// Popup asking to submit the finished drawing; it plays its hide animation before closing.
    /// </summary>
    internal interface IColoringSubmitRequestPopupView : IContentViewWithResult<Unit>, IHidableView
    {
    }
}
