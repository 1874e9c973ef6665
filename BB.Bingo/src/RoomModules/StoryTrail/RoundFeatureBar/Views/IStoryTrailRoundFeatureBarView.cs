/*
 * In-round feature bar contract: it updates a count, reports the world position fly items target,
 * and shows a cancellable completed state per mode.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar.Views
{
    internal interface IStoryTrailRoundFeatureBarView : IContentView, IDisposableOwner
    {
        void ChangeCount(int count);

        Vector2D GetFlyTargetWorldPosition();

        Task ShowCompletedStateAsync(int modeIndex, CancellationToken token);
    }
}
