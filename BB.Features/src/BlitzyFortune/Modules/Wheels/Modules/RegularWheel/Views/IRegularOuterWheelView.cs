/*
 * A regular outer wheel with a settable elite banner, an elite wheel lock that acts at once, and
 * an unlock action for sequencing.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels;
using ContentSystem.Scenes;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views
{
    internal interface IRegularOuterWheelView : IOuterWheelView
    {
        IEliteBannerView EliteBanner { get; set; }

        void LockEliteWheel();

        Monosyne.Actions.AbstractAction GetUnlockEliteWheelAction();
    }
}
