/*
 * Clears the city and room ids from the ambient context when disposed. Calling SuppressDispose
 * first turns Dispose into a no-op. Suppression cannot be undone, and each unsuppressed Dispose
 * clears both ids again.
 */
using System;

namespace BB.App.Map.Events
{
    public class EventStreamCityFieldsDisposer : IDisposable
    {
        private readonly AmbientContext _ambientContext;
        private bool _suppressDispose;

        public EventStreamCityFieldsDisposer(AmbientContext ambientContext)
        {
            _ambientContext = ambientContext;
        }

        public void Dispose()
        {
            if (!_suppressDispose)
            {
                _ambientContext.ClearCityId();
                _ambientContext.ClearRoomId();
            }
        }

        public void SuppressDispose()
        {
            _suppressDispose = true;
        }
    }
}
