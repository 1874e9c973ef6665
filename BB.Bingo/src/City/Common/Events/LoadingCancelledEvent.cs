/*
 * Event raised when loading is cancelled. Default builds a new instance on every read instead of
 * caching one.
 */
using BB.Controllers;

namespace BB.Bingo.City.Common.Events
{
    internal class LoadingCancelledEvent : IEvent
    {
        public static LoadingCancelledEvent Default =>  new LoadingCancelledEvent();
        protected LoadingCancelledEvent() { }
    }
}
