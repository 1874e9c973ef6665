/*
 * Empty event implementing IEvent; it carries no data, so only its type matters to receivers.
 */
using BB.Controllers;

namespace BB.Features.Events
{
  public class UnlockCityClickNavigationEvent : IEvent
  {
  }
}
