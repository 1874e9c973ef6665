/*
 * Lets a wedge set its background colour from a WedgeType.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges
{
    internal interface IBlackwhiteWedgeView
    {
        void ConfigureBackgroundColor(WedgeType type);
    }
}
