/*
 * Exposes the scene container node that chef pages are placed into.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal interface IChefPlaceholderProvider
    {
        ContainerNode PagesPlaceholder { get; }
    }
}
