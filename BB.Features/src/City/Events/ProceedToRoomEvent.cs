using BB.Controllers;

namespace BB.Features.City.Events
{
    /// <summary>
    /// Triggered when logic is ready for entering the city
    /// </summary>
    public class ProceedToRoomEvent : IEvent
    {
        /// <summary>
        /// Carries no data, so one shared instance serves every raise.
        /// </summary>
        public static readonly ProceedToRoomEvent Default = new ProceedToRoomEvent();

        private ProceedToRoomEvent()
        { }
    }
}
