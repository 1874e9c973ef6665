/*
 * Empty side-panel event with no data; receivers can tell it apart only by its type.
 */
using BB.Controllers;

namespace BB.Features.Events.SidePanelEvents
{
  public class MenuButtonClickedEvent : ISidePanelEvent
  {
    
  }
}
