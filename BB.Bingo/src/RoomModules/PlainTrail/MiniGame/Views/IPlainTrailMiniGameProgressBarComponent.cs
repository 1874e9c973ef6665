/*
 * The mini-game progress bar takes milestone views keyed by number at a percent position, marks
 * one milestone won by that number, and plays an awaitable win animation.
 */
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
    internal interface IPlainTrailMiniGameProgressBarComponent
    {
        void AddMilestoneView(int milestoneNumber, float positionPercent, IPlainTrailMiniGameProgressBarMilestoneView milestoneView);

        void SetMilestoneWinState(int milestoneNumber);
        void SetProgress(float value);
        Task ShowWinAnimationAsync();
    }
}
