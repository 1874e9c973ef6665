/*
 * A banner that can be shown or hidden at once, or through returned show and hide actions for
 * sequencing.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views
{
    internal interface IFinalMilestoneWheelBannerView : IContentView
    {
        void ShowBanner();

        void HideBanner();

        Monosyne.Actions.AbstractAction GetShowBannerAction();

        Monosyne.Actions.AbstractAction GetHideBannerAction();
    }
}
