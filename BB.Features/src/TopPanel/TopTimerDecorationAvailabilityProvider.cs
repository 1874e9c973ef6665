/*
 * Holds whether the top timer decoration is available, starting as true, and raises
 * AvailabilityChanged only when an assignment actually changes the value.
 */
namespace BB.Features.TopPanel
{
    using System;

    public class TopTimerDecorationAvailabilityProvider : ITopTimerDecorationAvailabilityProvider
    {
        /// <summary>
        /// Starting with an empty delegate lets the setter invoke the event without a null check
        /// when nobody has subscribed.
        /// </summary>
        public event Action AvailabilityChanged = () => { };

        private bool _isAvailable = true;

        public bool IsAvailable
        {
            get => _isAvailable;
            set
            {
                // Assigning the current value again raises nothing, so listeners react only to
                // real transitions.
                if (_isAvailable != value)
                {
                    _isAvailable = value;
                    AvailabilityChanged();
                }
            }
        }
    }
}
