/*
 * Kitchen page placeholder resolver: Initialize takes a scene node, and Deinitialize is its
 * counterpart.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Kitchen.Infrastructure.PlaceholderProviders
{
    internal interface IChefKitchenPagePlaceholderResolver
    {
        void Initialize(AbstractNode node);
        void Deinitialize();
    }
}
