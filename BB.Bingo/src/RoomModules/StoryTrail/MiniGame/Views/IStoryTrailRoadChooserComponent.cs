/*
 * Contract for a left/right road chooser: one click event per side, a timer, Show, and an
 * awaitable choice for each side.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Timer;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailRoadChooserComponent
    {
        event Action RightButtonClicked;
        event Action LeftButtonClicked;

        ITimerComponent Timer { get; }

        void Show();

        Task ChooseLeftAsync();

        Task ChooseRightAsync();
    }
}
