using BB.Assets;
using Monosyne;

namespace BB.Features.Coloring.Common.Win.Views
{
    /// <summary>
    /// Popup offering to paint the drawing again; it plays its hide animation before closing.
    /// </summary>
    internal interface IColoringPaintAgainPopupView : IContentViewWithResult<Unit>, IHidableView
    {
    }
}
