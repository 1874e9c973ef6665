/*
 * Declares a notification content view with an awaitable show and a synchronous hide.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views
{
    internal interface IMinionsPreviewCardNotificationView : IContentView
    {
        Task ShowAsync();
        
        void Hide();
    }
}
