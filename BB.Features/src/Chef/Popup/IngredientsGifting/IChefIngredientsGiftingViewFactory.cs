/*
 * Creates views for ingredient gifting: a gift center view, and friend lists for requesting or
 * sending an ingredient, capped by maxSelectedFriends.
 */
using BB.Features.GiftCenter.Views;

namespace BB.Features.Chef.Popup.IngredientsGifting
{
    internal interface IChefIngredientsGiftingViewFactory
    {
        IGiftCenterView CreateGiftingIngredientGiftCenterView();
        IFriendsView CreateRequestIngredientFriendsView(int chefId, int ingredientId, string ingredientName, int maxSelectedFriends);
        IFriendsView CreateSendIngredientFriendsView(int chefId, int ingredientId, string ingredientName, int maxSelectedFriends);
    }
}
