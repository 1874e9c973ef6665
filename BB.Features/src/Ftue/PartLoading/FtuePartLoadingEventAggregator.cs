/*
 * The signals a loader raises to drive the part-loading controller. None carries data. The
 * controller listens only while started and ignores PartCompleted until Started has been raised.
 */
using Core.Events;

namespace BB.Features.Ftue.PartLoading
{
    public class FtuePartLoadingEventAggregator
    {
        public readonly EventSource Started = new EventSource();
        public readonly EventSource Canceled = new EventSource();
        public readonly EventSource PartAdded = new EventSource();
        public readonly EventSource PartCompleted = new EventSource();
        public readonly EventSource Finished = new EventSource();
    }
}
