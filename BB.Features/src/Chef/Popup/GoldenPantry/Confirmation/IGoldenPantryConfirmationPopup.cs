/*
 * Base golden pantry confirmation popup with a Unit result, also implementing ICancallable. Show
 * and hide are awaitable, and its two click events each carry a GoldenPantryClickEvent.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    using System;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Controllers;
    using Monosyne;

    internal interface IGoldenPantryConfirmationPopup : IContentViewWithResult<Unit>, ICancallable
    {
        event Action<GoldenPantryClickEvent> ChangePicksClicked;

        event Action<GoldenPantryClickEvent> ConfirmedClicked;

        Task ShowAsync();

        Task HideAsync();
    }
}
