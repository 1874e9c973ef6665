/*
 * Defines the event payload that selects which pick game to start or restore. It also implements
 * IStopBonusSpinsEvent.
 */
using BB.Slots.Common.Flow.Modules.BonusSpin.Events;
using BB.Slots.Common.Flow.Modules.PickGame.Data;
using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.PickGame.Events
{
    // Used to notify subscribers, that user started the pick game from the start popup.
    //
    // *Subscribers:*
    // * States:
    //   - PickGameState
    internal class StartPickGameEvent : SlotEvent, IStartPickGameEvent, IStopBonusSpinsEvent
    {
        public bool IsRestore { get; set; }

        public long BonusTotalWin { get; set; }

        /// <summary>
        /// Each kind flag is derived from its data pair: it is true when either the start or the
        /// restore data is set. Nothing here stops several flags from being true at once.
        /// </summary>
        public bool IsBonusWheel => WheelStartData != null || WheelRestoreData != null;

        public WheelBonusStartData WheelStartData { get; set; }

        public WheelBonusRestoreData WheelRestoreData { get; set; }

        public bool IsScatterGame => ScatterStartData != null || ScatterRestoreData != null;

        public ScatterGameStartData ScatterStartData { get; set; }

        public ScatterGameRestoreData ScatterRestoreData { get; set; }

        public bool IsMiniGame => MiniStartData != null || MiniRestoreData != null;

        public MiniGameStartData MiniStartData { get; set; }

        public MiniGameRestoreData MiniRestoreData { get; set; }
    }
}
