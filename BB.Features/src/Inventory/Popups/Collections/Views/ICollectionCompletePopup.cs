/*
 * A popup view yielding Unit and implementing ICancallable. Setters supply the city name and
 * postcard path, the CityTier, credits, daily credits, coins and daily coins, and dauber and
 * avatar frame ids.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.City.Models;
using Monosyne;

namespace BB.Features.Inventory.Popups.Collections.Views
{
    public interface ICollectionCompletePopup : IContentViewWithResult<Unit>, ICancallable
    {
        void SetCity(string name, string postcardResourcePath);
        void SetCollection(CityTier tier);
        void SetCredits(long credits);
        void SetDailyCredits(long credits);
        void SetCoins(long coins);
        void SetDailyCoins(long coins);
        void SetDauber(int dauberId);
        void SetAvatarFrame(int frameId);
    }
}
