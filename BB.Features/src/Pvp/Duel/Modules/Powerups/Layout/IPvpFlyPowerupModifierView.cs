/*
 * Powerup modifier that flies onto a square. It gives a fly delay in milliseconds as a float, an
 * interval fly action and a landing action.
 */
namespace BB.Features.Pvp.Duel.Modules.Powerups.Layout
{
    using BB.Features.Pvp.Duel.Modules.Cards.Views;

    using Monosyne.Actions;
    using Monosyne.Actions.Interval;

    internal interface IPvpFlyPowerupModifierView : IPvpModifierView
    {
        float FlyDelayDurationMs { get; }

        AbstractIntervalAction GetFlyAction();

        AbstractAction GetLandAction();
    }
}
