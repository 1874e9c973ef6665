/*
 * Event with no payload that asks for a widget to collapse; the private constructor makes Default
 * the only instance.
 */
using BB.Controllers;

namespace BB.Features.TopPanel.Widgets.Common.Event
{
  public class CollapseWidgetEvent : IEvent
  {
    private CollapseWidgetEvent()
    {
    }


    public static readonly CollapseWidgetEvent Default = new CollapseWidgetEvent();
  }
}
