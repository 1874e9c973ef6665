/*
 * Two-state wedge background toggle; it does not extend IWedgeView.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges
{
    internal interface IWedgeWithCustomBackground
    {
        void SetDarkBackground();

        void SetLightBackground();
    }
}
