/*
 * Creates one wedge view from a wedge model and the type of the wheel it sits on.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Common
{
    internal interface IWedgesViewFactory
    {
        IWedgeView CreateWedge(
            WheelType wheelType,
            WedgeModel model);
    }
}
