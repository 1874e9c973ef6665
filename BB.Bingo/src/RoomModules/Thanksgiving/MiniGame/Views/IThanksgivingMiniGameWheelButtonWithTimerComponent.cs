/*
 * Wheel spin button that also acts as a mini game timer: it shows or hides asynchronously, and
 * enables, disables or switches to a stub view.
 */
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Timer;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingMiniGameWheelButtonWithTimerComponent : IMiniGameTimer
    {
        AbstractButtonNode Button { get; }

        Task ShowButtonAsync();
        Task HideButtonAsync();
        void SetButtonStubView();
        void DisableButton();
        void EnableButton();
    }
}
