/*
 * Tier view that groups the components the units factory works from: ball kick, goal gates,
 * progress bar, rewards, goalkeeper and boost timer. The goalkeeper view has its own setter, and
 * SetMode applies a mode index.
 */
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal interface IWomenSoccerMiniGameTierView : IContentView
    {
        IWomenSoccerBallKickComponent BallKickComponent { get; }
        IWomenSoccerGoalGatesComponent GoalGatesComponent { get; }
        IWomenSoccerMiniGameProgressBarComponent ProgressBarComponent { get; }
        IRewardsComponent RewardsComponent { get; }
        IWomenSoccerGoalkeeperView GoalkeeperView { get; }
        IWomenSoccerBoostTimerComponent BoostTimerComponent { get; }

        void SetGoalkeeperView(IWomenSoccerGoalkeeperView goalkeeperView);
        void SetMode(int modeIndex);
    }
}
