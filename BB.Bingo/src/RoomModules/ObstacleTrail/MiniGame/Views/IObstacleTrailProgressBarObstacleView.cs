/*
 * One obstacle marker on the progress bar. It is set up with a tool type, a number, an id and
 * whether a completion tooltip applies, and reads these back as properties together with a
 * completion state and a float progress value. It switches among active, complete, hidden,
 * tooltip, shining and light states.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailProgressBarObstacleView : IContentView, IDisposableOwner, IDisposable
    {
        AbstractNode ProgressNode { get; }
        float ProgressValue { get; }
        int ObstacleNumber { get; }
        bool IsCompleted { get; }
        string ObstacleId { get; }
        bool ShowCompletionTooltip { get; }
        int ObstacleToolType { get; }

        void SetProgressBar(float value, float max);
        void SetupProgressBarObstacle(int obstacleToolType, int obstacleNumber, string obstacleId, bool showCompletionTooltip);
        void ShowActiveProgressBarObstacle();
        void ShowCompleteProgressBarObstacle();
        void HideObstacle();
        void HideFinishObstacle();
        void ShowCompletedObstacleTooltip();
        void HideCompletedObstacleTooltip();
        void SetShiningIdleAnimation();
        void ShowLightAnimation();
        void HideLightAnimation();
    }
}
