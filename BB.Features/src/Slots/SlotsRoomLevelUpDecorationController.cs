/*
 * A controller with no state of its own that keeps a top-panel widget expanded while it runs.
 * Starting it sends an expand event bubbling up to its ancestors, and stopping it sends the
 * matching collapse event, so the widget collapses only when the controller stops.
 */
using BB.Controllers;
using BB.Features.TopPanel.Widgets.Common.Event;

namespace BB.Features.Slots
{
  public class SlotsRoomLevelUpDecorationController : ControllerBase
  {
    public override bool HasFastInitialization => true;

    protected override void OnInitialize()
    {
    }

    protected override void OnStart()
    {
      DispatchBubblingEvent(ExpandWidgetEvent.Default);
    }

    protected override void OnStop()
    {
      DispatchBubblingEvent(CollapseWidgetEvent.Default);
    }

    protected override void OnDispose()
    {
    }
  }
}
