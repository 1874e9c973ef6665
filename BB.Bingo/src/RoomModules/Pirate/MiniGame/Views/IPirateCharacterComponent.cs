/*
 * A character that takes a cannonball count and can load and show a cannonball asynchronously.
 */
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views {
    internal interface IPirateCharacterComponent {
        void SetCannonballAmount(int value);
        Task LoadCannonballAsync();
        Task ShowCannonballAsync();
    }
}
