/*
 * Holds the state of one tutorial run: the scripted round id, whether this is a first entry, a
 * settable state, the canvas, the round model and the reason for any interruption. Unavailable is
 * a shared instance with no round id, so it starts in NoData. Interrupt records the reason and
 * switches the state to Interrupted.
 */
using BB.Features.FtueRound.Models;
using Monosyne.Scene.V3;
using BB.Features.Session;

namespace BB.App.StandaloneTutorial.Infrastructure
{
    internal class StandaloneTutorialContext
    {
        public static readonly StandaloneTutorialContext Unavailable = new StandaloneTutorialContext(null, false);

        public readonly int? RoundId;
        public readonly bool IsFirstEntry;

        public StandaloneTutorialContext(int? roundId, bool isFirstEntry)
        {
            RoundId = roundId;
            IsFirstEntry = isFirstEntry;
            
            // A null round id means there is no scripted round, so the state starts as NoData
            // instead of Default.
            State = roundId == null ? StandaloneTutorialState.NoData : StandaloneTutorialState.Default;
        }

        public StandaloneTutorialState State { get; set; }
        
        public ContainerNode Canvas { get; set; }
      
        public FtueRoundModel RoundModel { get; set; }

        public Reason InterruptionReason { get; private set; }

        public void Interrupt(Reason reason)
        {
            InterruptionReason = reason;
            State = StandaloneTutorialState.Interrupted;
        }
    }
}
