/*
 * Popup for a completed drawing that yields a Unit result. It hosts a drawing view passed in
 * through SetDrawingView, shows the drawing rewards and reports the share checkbox, whose
 * visibility can be switched.
 */
using BB.Assets;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Views.Components;
using Monosyne;

namespace BB.Features.Coloring.Common.Win.Views
{
    internal interface IColoringDrawingCompletedPopupView : IContentViewWithResult<Unit>
    {
        bool IsShareChecked { get; }
        IRewardsComponent DrawingRewardsComponent { get; }
        void SetDrawingView(IColoringDrawingView drawingView);
        void SetShareVisibility(bool isVisible);
    }
}
