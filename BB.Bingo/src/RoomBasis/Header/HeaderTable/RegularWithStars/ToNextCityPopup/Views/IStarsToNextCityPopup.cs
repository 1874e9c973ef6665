/*
 * Popup view that yields a ToNextCityPopupResult, can be cancelled, and receives a city title
 * view.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Inventory.CityTitle.Views;

// ReSharper disable once CheckNamespace
namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.ToNextCityPopup.Views;

public interface IStarsToNextCityPopup : IContentViewWithResult<ToNextCityPopupResult>, ICancallable {
    void AddCityTitle(ICityTitleView cityNode);
}
