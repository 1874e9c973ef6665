/*
 * Bingo animation view contract: it raises IntroCompleted, plays as a cancellable task, and
 * reports the world position where fly items start.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar.Views
{
    internal interface IStoryTrailBingoAnimationView : IContentView, IDisposableOwner
    {
        event Action IntroCompleted;

        Task PlayAsync(CancellationToken token);

        Vector2D GetFlyStartWorldPosition();
    }
}
