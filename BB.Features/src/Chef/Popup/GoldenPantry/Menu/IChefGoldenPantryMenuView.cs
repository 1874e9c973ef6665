/*
 * Golden pantry menu view that extends the main menu view with an expanded state. IsExpanded
 * reports that state and ExpandButtonClicked signals the button. Showing collapsed, expanding and
 * collapsing are cancellable awaitables.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.Menu
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.Chef.Popup.Common.Menu;
    using BB.Features.Chef.Popup.Main.Menu.Main;

    internal interface IChefGoldenPantryMenuView : IChefMainMenuView
    {
        event Action ExpandButtonClicked;

        bool IsExpanded { get; }

        Task ShowCollapsedAsync(CancellationToken token);

        Task ExpandAsync(CancellationToken token);

        Task CollapseAsync(CancellationToken token);
    }
}
