/*
 * Declares the tiers map popup, whose result is a Unit. It is cancellable, showable and hidable,
 * and raises events for tier, info and leaderboard buttons and for being shown. It is configured
 * once with item paths and a UI config, then filled from a view model, and it animates tier
 * level-ups, tier progress and mid-tier gift progress.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward;
using BB.Controllers;
using BB.Assets;
using BB.Features.Utils.Showing.Views;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    internal interface IChefTiersMapPopup : 
        IContentViewWithResult<Unit>, IDisposableOwner, ICancallable, IShowablePopup, IHidablePopup
    {

        /// <summary>
        /// Carries an int for the clicked tier button.
        /// </summary>
        event Action<int> TierButtonClicked;
        event Action InfoButtonClicked;
        event Action LeaderboardButtonClicked;

        event Action PopupShowed;
        
        /// <summary>
        /// Takes the content, benefit, tier and avatar item paths plus ChefTiersMapPopupUiConfig;
        /// Setup takes the view model separately.
        /// </summary>
        void Initialize(
            string contentItemPath, string benefitItemPath, string tierItemPath,
            string userAvatarPath, ChefTiersMapPopupUiConfig uiConfig);
        
        void Setup(ChefTiersMapPopupViewModel viewModel);

        Task AnimateTierLevelUpAsync(TierLevelUpProgressModel levelUpModel);
        
        /// <summary>
        /// Takes an int tier index.
        /// </summary>
        void ScrollToTier(int tierIndex);

        /// <summary>
        /// Try-style lookup: the gift view for a progress model is returned through out, with false
        /// when none is found.
        /// </summary>
        bool TryGetMidTierGiftViewToAnimate(
            MidTierGiftProgressModel giftModel, 
            out IChefTiersMapMidTierGiftView giftView);
        
        Task AnimateMidTierProgressAsync(MidTierGiftProgressModel giftModel);

        Task AnimateTierProgressAsync(TierProgressModel progressModel);
        /// <summary>
        /// Synchronous and parameterless, unlike the awaitable progress animations.
        /// </summary>
        void TriggerIdleAnimations();
    }
}
