/*
 * A progress element view with a readable and writable width, a write-only completed flag, a float
 * animation duration and an awaitable show animation.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Features.Stars.Views
{
    public interface IStarsProgressElementView : IContentView, IDisposableOwner
    {
        int Width { get; set; }
        bool Completed { set; }
        float AnimtaionDuration { get; }

        Task ShowAnimationAsync();
    }
}
