/*
 * Ingredient info popup with a Unit result. It raises an event carrying the IngredientModel when
 * request-from-friend is clicked and can block that button through a disposable.
 */
namespace BB.Features.Chef.Popup.IngredientInfoPopup
{
    using System;
    using BB.Assets;
    using BB.Features.Chef.Domain.Models;
    using Monosyne;

    internal interface IFamilyReunionIngredientInfoPopup : IChefIngredientInfoPopup, IContentViewWithResult<Unit>
    {
        event Action<IngredientModel> RequestFromFriendClicked;

        IDisposable BlockRequestFromFriendButton();
    }
}
