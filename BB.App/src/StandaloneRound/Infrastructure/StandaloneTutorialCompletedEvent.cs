/*
 * Signals that the standalone tutorial has completed; the private constructor leaves Default as
 * the only instance.
 */
using BB.Controllers;

namespace BB.App.StandaloneRound.Infrastructure;

internal class StandaloneTutorialCompletedEvent : IEvent
{
    private StandaloneTutorialCompletedEvent()
    {
    }

    public static readonly StandaloneTutorialCompletedEvent Default = new();
}
