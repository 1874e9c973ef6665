/*
 * Popup that shows ingredient info as a scrollable table. It raises request, gift and
 * request-from-friend events that carry the ingredient, yields a Unit result and can be cancelled.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
using Monosyne;

namespace BB.Features.Chef.Popup.IngredientInfoPopup
{
    internal interface IChefIngredientInfoPopup : IContentViewWithResult<Unit>, ICancallable
    {
        event Action<IngredientModel> RequestClicked;
        event Action<IngredientModel> GiftClicked;
        event Action<IngredientModel> RequestFromFriendClicked;

        ChefIngredientInfoPopupItemViewModel VisibleItemViewModel { get; }

        /// <summary>
        /// Takes the scroll item and dish template paths, the average dish count and the table
        /// model, and opens at the given column index.
        /// </summary>
        void Initialize(
            string scrollItemPath,
            string dishTemplatePath,
            int averageDishesCount,
            ChefIngredientInfoPopupTableModel tableModel,
            int initialColumnIndex);

        void SetModel(ChefIngredientInfoPopupTableModel tableModel);

        IDisposable BlockRequestButton();
        IDisposable BlockSendButton();
        IDisposable BlockRequestFromFriendButton();
    }
}
