/*
 * Buy-cards progress badge: progress is set as an int, showing is immediate and hiding is awaited.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Bingo.RoomModules.GemsCards.BuyCardsScreen.ProgressBar
{
    public interface IGemsCardsBadgeView: IContentView
    {
        void SetProgress(int value);
        void Show();
        Task HideAsync();
    }
}
