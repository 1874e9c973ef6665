/*
 * Builds the views for the ingredient gifting popup: a gift center container and a friends list
 * set up either for requesting or for sending one ingredient. Both friends list variants go
 * through one private builder and differ only in filter type, default filter and the mode applied
 * to the view.
 */
using BB.Assets;
using BB.Features.Chef.External.Rewards;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Views;
using BB.Features.Rewards;
using System;

namespace BB.Features.Chef.Popup.IngredientsGifting
{
    internal class ChefIngredientsGiftingViewFactory : IChefIngredientsGiftingViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChefRewardViewFactory _chefRewardViewFactory;

        public ChefIngredientsGiftingViewFactory(IUiFactory uiFactory,
            IChefRewardViewFactory chefRewardViewFactory)
        {
            _uiFactory = uiFactory;
            _chefRewardViewFactory = chefRewardViewFactory;
        }

        /// <summary>
        /// The returned container gets SendRequestOnly and has its title hidden; the caller then
        /// adds the friends list to its canvas.
        /// </summary>
        public IGiftCenterView CreateGiftingIngredientGiftCenterView()
        {
            var giftCenterView = _uiFactory.Create<IGiftCenterView>(true);
            giftCenterView.SendRequestOnly();
            giftCenterView.HideTitle();
            return giftCenterView;
        }

        /// <summary>
        /// Request variant: uses filter type RequestIngredients, starts on the HasIngredient
        /// filter, and puts the view in RequestOnly mode.
        /// </summary>
        public IFriendsView CreateRequestIngredientFriendsView(int chefId,
                                                               int ingredientId,
                                                               string ingredientName,
                                                               int maxSelectedFriends) {
            return CreateGiftingIngredientFriendsView(
                chefId,
                ingredientId,
                ingredientName,
                maxSelectedFriends,
                FriendsFilterType.RequestIngredients,
                GiftCenterFriendsFilter.HasIngredient,
                view => view.RequestOnly());
        }

        /// <summary>
        /// Send variant: uses filter type SendIngredients, starts on the CanGetIngredient filter,
        /// and puts the view in SendOnly mode.
        /// </summary>
        public IFriendsView CreateSendIngredientFriendsView(int chefId,
            int ingredientId,
            string ingredientName,
            int maxSelectedFriends)
        {
            return CreateGiftingIngredientFriendsView(
                chefId,
                ingredientId,
                ingredientName,
                maxSelectedFriends,
                FriendsFilterType.SendIngredients,
                GiftCenterFriendsFilter.CanGetIngredient,
                view => view.SendOnly());
        }

        /// <summary>
        /// Steps run in a fixed order. The selection limit and mode are set first, then the
        /// tradable ingredient visual is built at the view's GiftableItemSize. Next, the gift item
        /// and its filter type are set, and finally the default filter is selected so the list
        /// starts on it.
        /// </summary>
        private IFriendsView CreateGiftingIngredientFriendsView(int chefId,
            int ingredientId,
            string ingredientName,
            int maxSelectedFriends,
            FriendsFilterType filterType,
            GiftCenterFriendsFilter defaultFilter,
            Action<IFriendsView> setupView)
        {
            var friendsView = _uiFactory.Create<IFriendsView>(true);
            friendsView.WithMaxSelectedFriends(maxSelectedFriends);
            setupView(friendsView);
            var chefIngredientOptions = new ChefIngredientOptions
            {
                ChefId = chefId,
                IngredientId = ingredientId,
                IsTradable = true
            };
            var ingredientVisual = _chefRewardViewFactory.CreateIngredientView(chefIngredientOptions, friendsView.GiftableItemSize, RewardDestination.Default);
            friendsView.ShowGift();
            friendsView.WithGiftableItem(ingredientVisual, ingredientName)
                .WithFilters(filterType);
            friendsView.ChangeFilter(defaultFilter);
            return friendsView;
        }
    }
}
