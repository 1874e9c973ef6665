/*
 * Adds to IWheelView a button component and a celebration action, chosen by which wedges won as
 * BlackwhiteWonWedgesCombination flags.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Components;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels
{
    internal interface ISpinnableWheelView : IWheelView
    {
        IWheelButtonComponent WheelButton { get; }

        AbstractAction GetStartCelebrationAnimationAction(BlackwhiteWonWedgesCombination wonWedgesCombination);
    }
}
