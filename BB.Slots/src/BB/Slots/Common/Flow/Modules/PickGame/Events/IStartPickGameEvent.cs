/*
 * A slot event that starts or restores a pick game. The flags IsBonusWheel, IsScatterGame and
 * IsMiniGame each pair with a start data object and a restore data object, and IsRestore is a
 * separate flag.
 */
using BB.Slots.Common.Flow.Modules.PickGame.Data;
using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.PickGame.Events
{
    internal interface IStartPickGameEvent : ISlotEvent
    {
        bool IsRestore { get; }
        bool IsBonusWheel { get; }
        WheelBonusStartData WheelStartData { get; }
        WheelBonusRestoreData WheelRestoreData { get; }
        bool IsScatterGame { get; }
        ScatterGameStartData ScatterStartData { get; }
        ScatterGameRestoreData ScatterRestoreData { get; }
        bool IsMiniGame { get; }
        MiniGameStartData MiniStartData { get; }
        MiniGameRestoreData MiniRestoreData { get; }
    }
}
