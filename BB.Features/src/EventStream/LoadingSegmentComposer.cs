/*
 * Keeps a list of segment strings and, after every add or remove, publishes them to the ambient
 * context as one semicolon-joined test segment while holding a lock on the list.
 */
using System.Collections.Generic;

namespace BB.Features.EventStream
{
    public class LoadingSegmentComposer : ILoadingSegmentComposer
    {
        private readonly AmbientContext _ambientContext;
        private readonly List<string> _segments;

        public LoadingSegmentComposer(AmbientContext ambientContext)
        {
            _ambientContext = ambientContext;
            _segments = new List<string>();
        }

        public void AddSegment(string segment)
        {
            lock (_segments)
            {
                _segments.Add(segment);
                UpdateContext();
            }
        }

        public void RemoveSegment(string segment)
        {
            lock (_segments)
            {
                // Remove drops only the first match and ignores values that are absent, but the
                // context is republished either way.
                _segments.Remove(segment);
                UpdateContext();
            }
        }

        /// <summary>
        /// This runs only while the list lock is held, so the join sees a stable list. For example,
        /// adding a and then b publishes a;b, and removing a then publishes b.
        /// </summary>
        private void UpdateContext()
        {
            _ambientContext.SetTestSegment(string.Join(";", _segments));
        }
    }
}
