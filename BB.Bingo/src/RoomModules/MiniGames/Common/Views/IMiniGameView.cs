/*
 * Declares the base mini-game view: a controls toggle, betting close, show, and an awaitable hide.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Bingo.RoomModules.MiniGames.Common.Views
{
    public interface IMiniGameView : IContentView
    {
        void ToggleControls(bool isEnabled);
        
        void CloseBetting();
        
        void Show();
        
        Task HideAsync();
    }
}
