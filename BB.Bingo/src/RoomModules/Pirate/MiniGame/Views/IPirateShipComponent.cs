/*
 * A ship that raises IntroCompleted and plays a shoot effect asynchronously.
 */
using System;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views {
    internal interface IPirateShipComponent {
        event Action IntroCompleted;
        Task PlayShootEffectAsync();
    }
}
