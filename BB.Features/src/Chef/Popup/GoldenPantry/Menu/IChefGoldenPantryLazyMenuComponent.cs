/*
 * Lazy menu component that exposes two placeholders and switches between lazy and non-lazy mode.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.Menu
{
    using Monosyne.Scene.V3;

    internal interface IChefGoldenPantryLazyMenuComponent
    {
        ContainerNode MenuPlaceholder { get; }

        ContainerNode MenuLazyButtonPlaceholder { get; }

        void ToLazyMode();

        void ToNonLazyMode();
    }
}
