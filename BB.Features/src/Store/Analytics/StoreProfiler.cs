/*
 * Times store opening and tab switching with one shared stopwatch and sends the elapsed seconds as
 * a float in a duration event. Each Start call replaces the stopwatch, so starting a tab
 * measurement during a store measurement discards the earlier one. A Start must come before any
 * Stop or Abort, because the stopwatch is null until then.
 */
using System.Diagnostics;
using BB.Features.Store.Models;
using EventStream;
using Event = EventStream.Event;

namespace BB.Features.Store.Analytics
{
    public class StoreProfiler : IStoreProfiler
    {
        private readonly IEventStream _eventStream;
        private Stopwatch _stopWatch;

        public StoreProfiler(IEventStream eventStream)
        {
            _eventStream = eventStream;
        }

        public void StartStoreLoading()
        {
            _stopWatch = Stopwatch.StartNew();
        }

        public void StopStoreLoading(StoreTab tab)
        {
            _stopWatch.Stop();

            // Whole and fractional seconds are kept, so 1.25 s is sent as 1.25.
            var elapsedTime = (float) _stopWatch.Elapsed.TotalSeconds;

            var eventData = GeneratedEvents.TILE_STORE_OPENING_DURATION(tab.ToString(), elapsedTime);
            SendEventToEventStream(eventData);
        }
        
        public void StartTabLoading()
        {
            _stopWatch = Stopwatch.StartNew();
        }

        public void StopTabLoading(StoreTab tab)
        {
            _stopWatch.Stop();

            var elapsedTime = (float) _stopWatch.Elapsed.TotalSeconds;

            var eventData = GeneratedEvents.TILE_STORE_TAB_SWITCHING_DURATION(tab.ToString(), elapsedTime);
            SendEventToEventStream(eventData);
        }
        
        /// <summary>
        /// This stops timing without sending any event, so the measurement is dropped.
        /// </summary>
        public void AbortLoadingTimeMeasurement()
        {
            _stopWatch.Stop();
        }

        private void SendEventToEventStream(Event eventToSend)
        {
            _eventStream.SendAsync(eventToSend);
        }
    }
}
