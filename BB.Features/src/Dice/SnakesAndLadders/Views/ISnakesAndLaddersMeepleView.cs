/*
 * Extends IMeepleView with a pair of transition actions and with teleport actions for both
 * directions.
 */
using BB.Assets;
using BB.Features.Dice.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Features.Dice.SnakesAndLadders.Views
{
    internal interface ISnakesAndLaddersMeepleView : IMeepleView, IContentView, IDisposableOwner
    {
        AbstractAction GetStartTransitionAction();
        AbstractAction GetFinishTransitionAction();
        /// <summary>
        /// Each teleport direction is split into start, main and stop interval actions. They are
        /// returned separately, so the caller decides how to chain the three phases.
        /// </summary>
        AbstractIntervalAction GetStartTeleportForwardAction();
        AbstractIntervalAction GetTeleportForwardAction();
        AbstractIntervalAction GetStopTeleportForwardAction();
        AbstractIntervalAction GetStartTeleportBackwardsAction();
        AbstractIntervalAction GetTeleportBackwardsAction();
        AbstractIntervalAction GetStopTeleportBackwardsAction();
    }
}
