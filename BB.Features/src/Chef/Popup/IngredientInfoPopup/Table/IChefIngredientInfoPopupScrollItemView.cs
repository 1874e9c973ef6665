/*
 * One scroll item of the ingredient info popup, a content view bound to an item view model. It
 * raises request, gift and request-from-friend clicks and shows a gifting limits tooltip. It also
 * blocks its buttons through disposables and animates badges.
 */
using System;
using BB.Assets;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    internal interface IChefIngredientInfoPopupScrollItemView : IContentView, IDataView<ChefIngredientInfoPopupItemViewModel>, IScrollItem
    {
         event Action RequestClicked;
         event Action GiftClicked;
         event Action RequestFromFriendClicked;

         IChefIngredientInfoPopupScrollItemView WithDishTemplatePath(string path, int averageDishesCount);

         void ShowGiftingLimitationsTooltip();

         IDisposable BlockRequestButton();
         IDisposable BlockSendButton();
         IDisposable BlockRequestFromFriendButton();
         void AnimateBadges();
    }
}
