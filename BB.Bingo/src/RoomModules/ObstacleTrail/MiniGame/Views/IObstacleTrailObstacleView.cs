/*
 * Disposable content view for one obstacle. It holds a progress value against a maximum, plays
 * entry, process, stop, end, completion and default states, carries a reward view and placeholder
 * node, and raises StartCollectingRewardsRequested.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailObstacleView : IContentView, IDisposableOwner, IDisposable
    {
        event Action StartCollectingRewardsRequested;

        int Progress { get; }
        IObstacleTrailObstacleRewardView ObstacleRewardView { get; }
        AbstractNode RewardPlaceholder { get; }
        int MaxValue { get; }

        /// <summary>
        /// Takes only the value and a millisecond duration, while SetProgress also takes the
        /// maximum; MaxValue has no setter.
        /// </summary>
        Task SetProgressAnimatedAsync(int value, int updateProgressTimeMs);
        void SetProgress(int value, int maxValue);
        Task CompletedAsync();
        Task StopProcessAsync();
        Task ProcessObstacleAsync();
        Task EntryAsync();
        void SetReward(IObstacleTrailObstacleRewardView view);
        Task EndProcessAsync();
        Task DefaultStateAsync(CancellationToken token);
    }
}
