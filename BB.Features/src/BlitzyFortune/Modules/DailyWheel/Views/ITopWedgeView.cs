/*
 * Top wedge view that also sizes itself by wheel type and colours its background by wedge type.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models;
using Monosyne;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Views {
    internal interface ITopWedgeView : IWedgeView {
        void SetWedgeSize(WheelType type);
        void SetBackgroundColor(WedgeType type);
    }
}
