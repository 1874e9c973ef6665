/*
 * Golden pantry page. It exposes the lazy menu container and lets callers await the page being
 * shown and the doors opening.
 */
namespace BB.Features.Chef.Popup.GoldenPantry
{
    using System.Threading.Tasks;
    using BB.Features.Chef.Popup.Common;
    using Monosyne.Scene.V3;

    internal interface IChefGoldenPantryPage : IChefPage
    {
        ContainerNode LazyMenuContainer { get; }

        Task WaitForPageShowedAsync();

        Task WaitForDoorsOpenedAsync();
    }
}
