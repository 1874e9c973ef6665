/*
 * A marker event with no data; only the shared Default instance exists.
 */
using BB.Controllers;

namespace BB.App.Events
{
    public class FeatureExitEvent : IEvent
    {
        private FeatureExitEvent()
        {
        }
        public static readonly FeatureExitEvent Default = new FeatureExitEvent();
    }
}
