/*
 * Stay is 0, so a default ToNextCityPopupResult value means Stay.
 */
namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.ToNextCityPopup.Views;

public enum ToNextCityPopupResult {
    Stay = 0,
    ToNextCity = 1
}
