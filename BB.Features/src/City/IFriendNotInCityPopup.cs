/*
 * Popup that yields a CityModel and is configured through chainable calls with a friend name, the
 * current city and two button cities.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.City.Models;

namespace BB.Features.City
{
    public interface IFriendNotInCityPopup : IContentViewWithResult<CityModel>, ICancallable
    {
        IFriendNotInCityPopup WithFriend(string name);

        IFriendNotInCityPopup WithCurrentCity(CityModel model);

        IFriendNotInCityPopup WithCitiesOnButtons(CityModel left, CityModel right);
    }
}
