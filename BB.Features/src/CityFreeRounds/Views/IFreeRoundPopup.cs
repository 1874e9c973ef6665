/*
 * Declares the free round popup, which resolves with a FreeRoundPopupResult and has write-only
 * postcard, city names, lock flag and remaining time.
 */
using BB.Assets;

namespace BB.Features.CityFreeRounds.Views
{
    public interface IFreeRoundPopup : IContentViewWithResult<FreeRoundPopupResult>
    {
        string PostcardUri { set; }
        string CityName { set; }
        string RequiredCityName { set; }
        bool IsCityLocked { set; }
        long RemainingTime { set; }
    }
}
