/*
 * Parameterless event exposed as one shared instance; its private constructor prevents others.
 */
using BB.Controllers;

namespace BB.Features.Piggy.Common.Events
{
    public class OpenPiggyEvent : IEvent
    {
        public static readonly OpenPiggyEvent Instance = new OpenPiggyEvent();

        private OpenPiggyEvent() { }
    }
}
