/*
 * Bubbling event that carries the clicked featured city up to the controller that shows its
 * postcard.
 */
using BB.Controllers;
using BB.Features.Facelift.UserInterface.Featured.Models;

namespace BB.App.Facelift.UserInterface.Featured
{
  internal class FeaturedCityClickedEvent : IEvent
  {
    public readonly FeaturedCityModel City;

    public FeaturedCityClickedEvent(FeaturedCityModel city)
    {
      City = city;
    }
  }
}
