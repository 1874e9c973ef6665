/*
 * View that exposes a single ButtonNode used as a custom spin button.
 */
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Views.Bottom.V1
{
    public interface ICustomSpinButtonView : ISlotCityView
    {
        ButtonNode Button { get; }
    }
}
