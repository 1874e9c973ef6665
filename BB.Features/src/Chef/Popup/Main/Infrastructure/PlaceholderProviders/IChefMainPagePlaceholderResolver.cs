/*
 * Declares paired Initialize and Deinitialize calls. Initialize takes an AbstractNode.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders
{
    internal interface IChefMainPagePlaceholderResolver
    {
        void Initialize(AbstractNode node);

        void Deinitialize();
    }
}
