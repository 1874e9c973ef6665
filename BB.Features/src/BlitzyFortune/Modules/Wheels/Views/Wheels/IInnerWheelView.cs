/*
 * An IWheelView, not an ISpinnableWheelView, that can switch to its final milestone view.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels
{
    interface IInnerWheelView : IWheelView
    {
        void SwitchToFinalMilestoneView();
    }
}
