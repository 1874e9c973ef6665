/*
 * A marker event with no data, used through its single shared Default instance.
 */
using BB.Controllers;

namespace BB.App.Events
{
    public class FeatureEnterEvent : IEvent
    {
        private FeatureEnterEvent()
        {
        }
        public static readonly FeatureEnterEvent Default = new FeatureEnterEvent();
    }
}
