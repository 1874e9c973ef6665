/*
 * A disconnect indicator that is shown asynchronously and hidden synchronously.
 */
using BB.Assets;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.DisconnectIndicator.Indicator.Views
{
    public interface IDisconnectIndicatorView : IContentView
    {
        Task ShowAsync();
        void Hide();
    }
}
