/*
 * Exposes one container node for the store popup's overlay.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Store.MainPopup.Views.Components
{
    public interface IOverlayComponent
    {
        ContainerNode Container { get; }
    }
}
