/*
 * Sends impression, click and close analytics events for the go-to-next-city popup.
 */
namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.ToNextCityPopup.Analytics;

public interface IToNextCityPopupAnalytics {
    void SendGoToNextCityPopupImpression();
    void SendGoToNextCityPopupClick();
    void SendGoToNextCityPopupClose();
}
