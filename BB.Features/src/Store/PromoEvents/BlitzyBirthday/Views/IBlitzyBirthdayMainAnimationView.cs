/*
 * Content view that exposes its ContainerNode and an awaitable PlayAnimationAsync, which takes no
 * cancellation token.
 */
using BB.Assets;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Store.PromoEvents.BlitzyBirthday.Views
{
    public interface IBlitzyBirthdayMainAnimationView : IContentView
    {
        ContainerNode Container { get; }
        Task PlayAnimationAsync();
    }
}
