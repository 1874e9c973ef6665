/*
 * Declares a parameterless factory method that yields an IDailyWheelView.
 */
using BB.Features.DailyWheel.Views;

namespace BB.Features.DailyWheel
{
    public interface IDailyWheelViewFactory
    {
        IDailyWheelView Create();
    }
}
