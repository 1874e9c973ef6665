/*
 * Progress bar part of a tier view. It sets a float progress, stores milestone views by number and
 * returns them, and plays a completion animation that takes a boost flag. It exposes its length
 * and height, plus the node and world position where flying target values finish.
 */
using Monosyne;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal interface IWomenSoccerMiniGameProgressBarComponent
    {
        IFramePulse FramePulse { get; }
        float ProgressBarLength { get; }
        float ProgressBarHeight { get; }
        ContainerNode FinishFlyTargetValueNode { get; }
        Vector2D FlyTargetValueFinishWorldPosition { get; }

        void SetProgress(float value);
        void AddMilestone(int number, IWomenSoccerMiniGameMilestoneView milestoneView);
        IWomenSoccerMiniGameMilestoneView GetMilestoneView(int number);
        Task ShowCompletionAnimationAsync(bool isBoostActive);
    }
}
