/*
 * Spinnable wheel that raises a spin button click and holds a settable inner wheel reference.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels;
using System;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels
{
    interface IOuterWheelView : ISpinnableWheelView
    {
        event Action SpinButtonClicked;

        IInnerWheelView InnerWheel { get; set; }
    }
}
