/*
 * Shows the user one popup for a single incentive the server reports as not delivered, then
 * completes. On start the controller reads the delivered-incentive model from its parameters and
 * picks a popup by the failure code. The four collection codes get a gift-not-sent view filled
 * with a message, a reward item view and the recipient's avatar. Code 9016 gets a sorry popup that
 * can open a fan-page link, codes 9013 and 9017 show nothing, and any other code gets a generic
 * sorry popup whose title and message come from a shared error table. Completion is signalled only
 * after the chosen popup's task finishes.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Environment;
using BB.Features.DeepLinks.Incentives.Models;
using BB.Features.DeepLinks.Incentives.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Features.Views.Generic;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core.Utils;
using DynamicConfig;
using Monosyne;

namespace BB.Features.DeepLinks.Incentives
{
    public class IncentiveErrorHandlerController : ControllerWithResultBase<Unit>
    {
        private readonly IncentiveErrorHandlerParametes _parameters;
        private readonly IIncentiveGiftedItemMessageResolver _incentiveGiftedItemMessageResolver;
        private readonly ICollectedItemViewFactory _collectedItemViewFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IBrowser _browser;
        private readonly string _linkToFanPageBingoBlitz;

        /// <summary>
        /// Static and shared by every controller instance; indexed by failure code to get title and
        /// message.
        /// </summary>
        private static readonly BaseIncentiveErrorsWrapper CommonBaseIncentiveErrorsWrapper = new BaseIncentiveErrorsWrapper();

        public IncentiveErrorHandlerController(IncentiveErrorHandlerParametes parameters, IIncentiveGiftedItemMessageResolver incentiveGiftedItemMessageResolver,
            ICollectedItemViewFactory collectedItemViewFactory, IRewardViewFactory rewardViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory,
            IShowPopupCommand showPopupCommand, IBrowser browser, IDynamicConfig dynamicConfig)
        {
            _parameters = parameters;
            _incentiveGiftedItemMessageResolver = incentiveGiftedItemMessageResolver;
            _collectedItemViewFactory = collectedItemViewFactory;
            _rewardViewFactory = rewardViewFactory;
            _avatarViewModelFactory = avatarViewModelFactory;
            _showPopupCommand = showPopupCommand;
            _browser = browser;
            // Read once at construction, so a config change takes effect only for controllers
            // created afterwards.
            _linkToFanPageBingoBlitz = dynamicConfig.Get<string>("stage_data:facebook_fan_page_bingo_blitz");
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            
        }

        /// <summary>
        /// Each branch awaits its popup before Complete, so the parent sees this controller finish
        /// only after the popup task ends. The code sets are disjoint, so at most one popup is
        /// shown.
        /// </summary>
        protected override async void OnStart()
        {
            int code = _parameters.DeliveredIncentive.NotDeliveredWithCode;
            if (code.In(9008, 9010, 9009, 9014))
            {
                await ShowCollectionErrorPopupAsync(_parameters.DeliveredIncentive, this);
            }
            else if (code.In(9016))
            {
                await ShowErrorPopupWithRedirectAsync();
            }
            else if (code.NotIn(9013, 9017))
            {
                await ShowErrorPopupAsync(_parameters.DeliveredIncentive, this);
            }

            // Reached on every path, including the silent codes, so the result always becomes
            // available.
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            
        }

        protected override void OnDispose()
        {
            
        }
        
        /// <summary>
        /// Fills a sorry popup with fixed gift-expired text; the subtitle is cleared explicitly to
        /// an empty string.
        /// </summary>
        private static void SetupGiftIsNoLongerValidPopup(ISorryPopup popup)
        {
            popup.WithCloseButton();
            popup.SetTitle("GIFT NO LONGER VALID");
            popup.SetSubTitle(string.Empty);
            popup.SetMessage("Subscribe to Facebook Messenger to collect your personal gifts");
            popup.SetButtonText("SUBSCRIBE NOW!");
        }
        
        /// <summary>
        /// Title and message both come from the shared table entry for the incentive's failure
        /// code.
        /// </summary>
        private static void ConfigureIncentiveErrorPopup(ISorryPopup popup, DeliveredIncentiveModel incentive)
        {
            IncentiveErrorInfo info = CommonBaseIncentiveErrorsWrapper[incentive.NotDeliveredWithCode];
            popup.SetTitle(info.Title);
            popup.SetMessage(info.Message);
        }

        /// <summary>
        /// The configure callback runs on the created view; with DefaultNoTapOutside the popup is
        /// not dismissed by tapping outside it.
        /// </summary>
        private Task ShowCollectionErrorPopupAsync(DeliveredIncentiveModel incentive, ControllerBase controller)
        {
            return _showPopupCommand
                .CreateAndShowPopupAsync<IGiftNotSentView, Unit>(
                    controller, 
                    p => ConfigureCollectionErrorPopup(incentive, p), 
                    ShowingBehaviors.DefaultNoTapOutside);
        }

        private async Task ShowErrorPopupWithRedirectAsync()
        {
            // The link is opened only when the popup's result reports completion; any other
            // outcome just returns.
            if ((await _showPopupCommand
                    .CreateAndShowPopupAsync<ISorryPopup, Unit>(
                        this, 
                        SetupGiftIsNoLongerValidPopup,
                        ShowingBehaviors.DefaultNoTapOutside)).IsCompleted)
            {
                _browser.BrowseUri(_linkToFanPageBingoBlitz);
            }
        }

        /// <summary>
        /// Runs as the popup's setup callback; the message is set first so it appears before the
        /// slower background view creation finishes.
        /// </summary>
        private async void ConfigureCollectionErrorPopup(DeliveredIncentiveModel incentive, IGiftNotSentView giftNotSentView)
        {
            // Without a reward there is nothing to name or display, so the view keeps no text,
            // item or avatar.
            if (incentive.Reward == null)
            {
                return;
            }

            RewardModel reward = incentive.Reward;
            var options = CreateRewardViewOptions(reward);
            giftNotSentView.SetText(_incentiveGiftedItemMessageResolver.GetGiftedItemErrorMessage(incentive));
            // View creation runs off the UI thread and is tied to the controller's StopToken.
            var result = await AsyncOps.TryOnBackgroundThread(
                () =>
                {
                    // Collected-item types get the item id and type-specific options; every other
                    // type uses the generic reward factory, sized to the item placeholder only.
                    if (_collectedItemViewFactory.IsSupported(reward.Type))
                    {
                        return _collectedItemViewFactory.Create(reward.Type, reward.ItemId, giftNotSentView.RewardItemSize, options);
                    }

                    return _rewardViewFactory.Create(reward.Type, new Options {Size = giftNotSentView.RewardItemSize});
                }, StopToken);

            // If the background step did not complete, neither the item nor the avatar is set.
            if (!result.IsCompleted)
            {
                return;
            }

            giftNotSentView.SetRewardItem(result.Result);
            // The avatar is set only after the item view, so it is skipped whenever item creation
            // did not complete.
            UserAvatarViewModel model = _avatarViewModelFactory.Create(incentive.Avatar);
            giftNotSentView.SetUserAvatar(model);
        }

        private Task ShowErrorPopupAsync(DeliveredIncentiveModel incentive, ControllerBase controller)
        {
            return _showPopupCommand.CreateAndShowPopupAsync<ISorryPopup, Unit>(
                controller, 
                p => ConfigureIncentiveErrorPopup(p, incentive), ShowingBehaviors.DefaultNoTapOutside);
        }

        /// <summary>
        /// Options matter only to the collected-item factory. ChefIngredient carries the chef id,
        /// AlbumSticker carries the album id and rarity, and any other type gets default options.
        /// </summary>
        private CollectedItemViewFactoryOptions CreateRewardViewOptions(RewardModel reward)
        {
            CollectedItemViewFactoryOptions options = new CollectedItemViewFactoryOptions();
            switch (reward.Type)
            {
                case RewardType.ChefIngredient:
                    options.FeatureId = reward.Options.ChefId;
                    break;
                case RewardType.AlbumSticker:
                    options.FeatureId = reward.Options.AlbumId;
                    options.Rarity = reward.Options.Rarity;
                    break;
            }

            return options;
        }

    }
    
    /// <summary>
    /// Carries the one delivered-incentive result this controller reports on; one instance is
    /// created per failed incentive.
    /// </summary>
    public class IncentiveErrorHandlerParametes
    {
        public DeliveredIncentiveModel DeliveredIncentive;
    }
}
