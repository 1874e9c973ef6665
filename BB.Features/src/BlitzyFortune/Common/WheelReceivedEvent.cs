/*
 * Carries a received wheel model as an event for the controller event system.
 */
using BB.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;

namespace BB.Features.BlitzyFortune.Common
{
    internal class WheelReceivedEvent : IEvent
    {
        public readonly WheelModel Wheel;

        public WheelReceivedEvent(WheelModel wheel)
        {
            Wheel = wheel;
        }
    }
}
