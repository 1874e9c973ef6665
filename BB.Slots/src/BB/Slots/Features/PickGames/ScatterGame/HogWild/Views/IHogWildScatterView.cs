/*
 * Extends the pick game view with an awaitable end-of-round animation picked by event name, an
 * acceleration sound picked by a multiplier counter, and a win-all popup state.
 */
using System.Threading.Tasks;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Shogun.Views;
using ContentSystem.Scenes;

namespace BB.Slots.Features.PickGames.ScatterGame.HogWild.Views
{
    internal interface IHogWildScatterView : IPickGameView
    {
        Task PlayEndRoundAnimationAsync(string eventName);
        void PlayAccelerationSound(int multiplierCounter);
        void SetWinAllPopupState();
    }
}
