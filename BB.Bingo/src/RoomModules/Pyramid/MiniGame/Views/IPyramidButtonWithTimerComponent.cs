using BB.Bingo.RoomModules.Pyramid.MiniGame.Views;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.Views
{
    /// <summary>
    /// Start button of the pyramid mini-game, combined with the mini-game timer contract. Show and
    /// hide are awaitable, so callers can order them against other animations.
    /// </summary>
    interface IPyramidButtonWithTimerComponent : BB.Bingo.Common.MiniGame.Timer.IMiniGameTimer
    {
        /// <summary>
        /// Button node that takes the player's input; it is exposed directly rather than through
        /// events.
        /// </summary>
        Monosyne.Scene.V3.Widgets.AbstractButtonNode Button { get; }

        /// <summary>
        /// Анимированно показывает контент.
        /// </summary>
        Task ShowAsync();

        /// <summary>
        /// Анимированно скрывает контент.
        /// </summary>
        Task HideAsync();
    }
}
