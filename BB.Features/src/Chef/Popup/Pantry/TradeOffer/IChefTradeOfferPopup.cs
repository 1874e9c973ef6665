/*
 * Trade offer popup driven by events for choose gift, maybe later, accept with a reward index,
 * thanks and collect. It exposes the reward option components and the chosen reward component, and
 * it moves to a collect state through an awaitable call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer
{
    internal interface IChefTradeOfferPopup
        : IContentViewWithResult<Unit>, ICancallable, IShowablePopup, IHidablePopup
    {
        event Action ChooseGiftButtonClicked;

        event Action MaybeLaterButtonClicked;

        event Action<int> AcceptButtonClicked;

        event Action ThanksButtonClicked;

        event Action CollectButtonClicked;

        IRewardsComponent[] RewardOptionComponents { get; }

        IRewardsComponent ChosenRewardComponent { get; }

        /// <summary>
        /// Sets the popup state and the ingredient views together.
        /// </summary>
        void Initialize(ChefTradeOfferPopup.PopupState state, IReadOnlyList<IChefTradeOfferIngredientView> ingredients);

        Task GoToCollectStateAsync();
    }
}
