/*
 * Row view of the ingredient info table, bound to ChefIngredientInfoPopupItemViewModel and
 * scrollable. It has a parameterless request-from-friend event and a disposable block on that
 * button.
 */
namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    using System;
    using BB.Assets;
    using Monosyne.MVC;
    using UI.ModelView;

    internal interface IFamilyReunionIngredientInfoPopupScrollItemView : IChefIngredientInfoPopupScrollItemView, IDataView<ChefIngredientInfoPopupItemViewModel>, IScrollItem
    {
        event Action RequestFromFriendClicked;

        IDisposable BlockRequestFromFriendButton();
    }
}
