/*
 * Wheel view that reports how many wedges it needs, takes them as an array, and switches redraw
 * mode on or off.
 */
using BB.Assets;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Views {
    internal interface IWheelView : IContentView {
        int RequiredWedgesQuantity { get; }

        void SetWedges(IWedgeView[] wedges);
        void SwitchOffRedrawMode();
        void SwitchOnRedrawMode();
    }
}
