/*
 * Event whose read-only flag, fixed at construction, says whether the coins widget should be
 * visible.
 */
using BB.Controllers;

namespace BB.Features.TopPanel.Widgets.Common.Event
{
  public class CoinsWidgetVisibilityEvent : IEvent
  {
    public readonly bool Visible;


    public CoinsWidgetVisibilityEvent(bool visible)
    {
      Visible = visible;
    }
  }
}
