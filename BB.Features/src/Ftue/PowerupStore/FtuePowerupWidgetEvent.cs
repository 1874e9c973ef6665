/*
 * Two marker events, Show and Hide, that carry no data. The widget controller tells them apart by
 * reference equality against these static instances, so new instances would not match.
 */
using BB.Controllers;

namespace BB.Features.Ftue.PowerupStore
{
    public class FtuePowerupWidgetEvent: IEvent
    {
        public static readonly FtuePowerupWidgetEvent Show = new FtuePowerupWidgetEvent();
        public static readonly FtuePowerupWidgetEvent Hide = new FtuePowerupWidgetEvent();
    }
}
