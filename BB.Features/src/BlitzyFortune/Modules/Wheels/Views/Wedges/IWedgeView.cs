/*
 * Wedge content view whose blur can be switched on and off.
 */
using BB.Assets;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges
{
    internal interface IWedgeView : IContentView
    {
        void SwitchOnBlur();

        void SwitchOffBlur();
    }
}
