/*
 * View contract for an island's clouds. It can be hidden through a cancellable, awaitable
 * DisappearAsync.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.App.Facelift.World.View
{
    public interface ICloudsView : IContentView, IDisposableOwner
    {
        Task DisappearAsync(CancellationToken token);
    }
}
