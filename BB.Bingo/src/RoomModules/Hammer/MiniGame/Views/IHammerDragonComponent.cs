/*
 * Dragon part of the Hammer mini-game. It gives the flame duration, a run-flame action and a
 * progress-decrease action whose duration is in milliseconds, with a readable progress value and a
 * write-only maximum.
 */
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views
{
    public interface IHammerDragonComponent
    {
        float GetFlameActionDuration();
        AbstractAction GetRunFlameAction();
        AbstractAction GetProgressDecreasingAction(float durationMs);

        int ProgressValue { get; set; }
        int ProgressMaxValue { set; }
    }
}
