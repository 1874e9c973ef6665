using BB.Controllers;

namespace BB.Bingo.RoomModules.Blast.Events
{
    /// <summary>
    /// Sent down to the start badge when the extra-pick balance changed; the badge reads the new
    /// balance from the round model.
    /// </summary>
    internal class ExtraPickCounterEvent : IEvent
    {
        public static readonly ExtraPickCounterEvent Default = new ExtraPickCounterEvent();
    }
}
