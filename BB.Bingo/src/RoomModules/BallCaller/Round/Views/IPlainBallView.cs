/*
 * Ball view with an initial state, a show step and an awaitable minimize.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views;

namespace BB.Bingo.RoomModules.BallCaller.Round.Views
{
    internal interface IPlainBallView : IBallView
    {
        void SetInitialState();
        void Show();

        Task MinimizeAsync();
    }
}
