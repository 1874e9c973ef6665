/*
 * Extends the city title view with an awaitable animation and a call to add another city title
 * view.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Inventory.CityTitle.Views;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views
{
    internal interface IHtgCityTitleView : ICityTitleView
    {
        Task AnimateAsync();
        void AddView(ICityTitleView view);
    }
}
