/*
 * Exposes the kitchen page container nodes for the menu, the background, tips and the cook
 * animation's flying ingredients.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Kitchen.Infrastructure.PlaceholderProviders
{
    internal interface IChefKitchenPagePlaceholderProvider
    {
        ContainerNode KitchenMenuPlaceholder { get; }
        ContainerNode BackgroundPlaceholder { get; }
        ContainerNode TipsPlaceholder { get; }
        ContainerNode CookAimationFlyIngredientsPlaceholder { get; }
    }
}
