/*
 * Deck click event with no data. Its constructor is private, so it is used as one shared instance
 * through Default.
 */
using BB.Controllers;

namespace BB.App.Facelift.UserInterface.Featured
{
  internal class FeaturedDeckClickedEvent : IEvent
  {
    public static readonly FeaturedDeckClickedEvent Default = new FeaturedDeckClickedEvent();

    private FeaturedDeckClickedEvent()
    {
    }
  }
}
