/*
 * Lazy menu button view with a Clicked event and an awaitable end of its showing.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.Menu
{
    using System;
    using System.Threading.Tasks;
    using BB.Assets;

    internal interface IChefGoldenPantryLazyMenuButtonView : IContentView
    {
        event Action Clicked;

        Task WaitForEndShowingAsync();
    }
}
