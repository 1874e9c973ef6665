/*
 * Initialize takes the scene node to work on; Deinitialize is its counterpart.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal interface IChefPlaceholderResolver
    {
        void Initialize(AbstractNode node);
        void Deinitialize();
    }
}
