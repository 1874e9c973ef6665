/*
 * Holds the container node with id "placeholder" found under the node passed to Initialize.
 * Deinitialize sets it back to null.
 */
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Infrastructure
{
internal class ChefPlaceholderResolver : IChefPlaceholderResolver, IChefPlaceholderProvider
{
    public ContainerNode PagesPlaceholder { get; private set;}
    
    public void Initialize(AbstractNode node)
    {
      PagesPlaceholder = node.FindById<ContainerNode>("placeholder");
    }
    
    public void Deinitialize()
    {
      PagesPlaceholder = null;
    }
}
}
