/*
 * Declares an ambient animation content view with a string LayerId and a cancellable awaitable
 * PlayAsync.
 */
using ContentSystem.Scenes;
using System.Threading.Tasks;
using System.Threading;
using BB.Assets;

namespace BB.App.Facelift.World.Ambient.Views
{
    public interface IAmbientAnimationView : IContentView
    {
        Task PlayAsync(CancellationToken token);

        string LayerId { get; }
    }
}
