/*
 * Wedge view that shows an integer count of days.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges
{
    internal interface IWedgeWithDaysAmountView : IWedgeView
    {
        void SetDaysAmount(int daysAmount);
    }
}
