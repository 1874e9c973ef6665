/*
 * Teams round summary part. Setup takes the current trophy count, earned team points and trophies,
 * the bingo count and the progress bar start value. The view then runs progress bar, flying
 * trophy, trophy count, blink and team point animations. Its four events mark points in that
 * sequence: progress bar start, trophies start, progress bar continue, and increase finished.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;

namespace BB.Bingo.RoomModules.Teams.RoundSummary.Views
{
    public interface ITeamsStateView : IRoundSummaryPartialView, IContentView, IDisposableOwner
    {
        event Action ProgressbarAnimationStarted;
        event Action StartTrophiesAnimation;
        event Action ContinueProgressbarAnimation;
        event Action IncreaseAnimationFinished;

        void Setup(long currentTrophiesCount, long earnedTeamPoints, long earnedTeamTrophies, int bingoCount, float progressbarStartValue);
        void ShowProgressbarScaleAnimation();
        void ShowFlyingTrophiesAnimation(long trophiesCount);
        Task ShowTrophiesCountAnimationAsync(long earnedTeamTrophies, CancellationToken token);
        void SetProgressbarValue(float progress);
        Task ShowProgressbarAnimationAsync(float endValue);
        Task ShowTrophiesBlinkAnimationAsync();
        void ShowTeamPointsAnimation();
    }
}
