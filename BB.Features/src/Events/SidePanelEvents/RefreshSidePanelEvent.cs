/*
 * Side-panel event with no data; the private constructor leaves the shared Default instance as the
 * only one the shown code creates.
 */
using BB.Controllers;

namespace BB.Features.Events.SidePanelEvents
{
  public class RefreshSidePanelEvent : ISidePanelEvent
  {
    public static readonly RefreshSidePanelEvent Default = new RefreshSidePanelEvent();
    
    private RefreshSidePanelEvent()
    {
    }
  }
}
