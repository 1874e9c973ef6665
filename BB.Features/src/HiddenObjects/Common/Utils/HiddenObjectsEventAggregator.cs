/*
 * Holds a shared event source used to request showing a level.
 */
using Core.Events;

namespace BB.Features.HiddenObjects.Common.Utils
{
  internal class HiddenObjectsEventAggregator
  {
    public readonly EventSource ShowLevelRequested = new EventSource();
  }
}
