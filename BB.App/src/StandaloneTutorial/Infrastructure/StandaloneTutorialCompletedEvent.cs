/*
 * Marker event that carries no data. Its constructor is private, so it is published through the
 * single shared Default instance.
 */
using BB.Controllers;

namespace BB.App.StandaloneTutorial.Infrastructure
{
    internal class StandaloneTutorialCompletedEvent : IEvent
    {
        public static readonly StandaloneTutorialCompletedEvent Default = new StandaloneTutorialCompletedEvent();

        private StandaloneTutorialCompletedEvent()
        {
        }
    }
}
