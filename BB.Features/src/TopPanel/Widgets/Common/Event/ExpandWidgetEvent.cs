/*
 * Event with no payload that asks for a widget to expand; the private constructor makes Default
 * the only instance.
 */
using BB.Controllers;

namespace BB.Features.TopPanel.Widgets.Common.Event
{
  public class ExpandWidgetEvent : IEvent
  {
    private ExpandWidgetEvent()
    {
    }


    public static readonly ExpandWidgetEvent Default = new ExpandWidgetEvent();
  }
}
