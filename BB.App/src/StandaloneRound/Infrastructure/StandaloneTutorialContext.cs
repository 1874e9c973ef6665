/*
 * Holds the mutable state of one standalone tutorial run. The state starts as ShouldShowRound when
 * a round id is given and as Unavailable otherwise, which is how the shared Unavailable instance
 * begins.
 */
using BB.Features.FtueRound.Models;
using BB.Features.Session;
using Monosyne.Scene.V3;

namespace BB.App.StandaloneRound.Infrastructure;

internal class StandaloneTutorialContext
{
    public static readonly StandaloneTutorialContext Unavailable = new(default, false);

    public readonly int? RoundId;

    public readonly bool IsFirstEntry;

    public StandaloneTutorialContext(int? roundId, bool isFirstEntry)
    {
        RoundId = roundId;
        IsFirstEntry = isFirstEntry;

        State = roundId.HasValue ? StandaloneTutorialState.ShouldShowRound : StandaloneTutorialState.Unavailable;
    }

    public StandaloneTutorialState State { get; set; }
    public ContainerNode Canvas { get; set; }

    public FtueRoundModel RoundModel { get; set; }

    public Reason InterruptionReason { get; private set; }

    /// <summary>
    /// Stores the reason before setting State to Interrupted, so any code that sees Interrupted
    /// also finds the reason.
    /// </summary>
    public void Interrupt(Reason reason)
    {
        InterruptionReason = reason;
        State = StandaloneTutorialState.Interrupted;
    }
}
