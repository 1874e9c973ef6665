/*
 * Central entry point for slot popups: error, out of coins, free spins forever, out-of-coins
 * explanation, paytable, paylines and level up. Each is handed to a popup command, the featured
 * triggering system or the rewards handler, with this component as owner. ShowSlotPopupAsync is
 * the shared path for view-based popups. It creates the view as required or optional, runs an init
 * callback, returns early for views that report themselves invalid and otherwise shows the popup,
 * disposing the view in every case. The paytable and paylines popups can open each other in turn
 * until one closes with a different result.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Store.Impression;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Slots.Common.Data;
using BB.Slots.Common.Info;
using BB.Slots.Common.Ui;
using BB.Slots.Common.Flow.Modules.Common.Services;
using BB.Slots.Common.Flow.Modules.Common.Views;
using BB.Slots.Common.Ui.Popups;
using BB.Slots.Common.Ui.Popups.Base;
using BB.Slots.Common.Views;
using BB.UI.ShowingBehavior;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Views.Generic;
using Core;

namespace BB.Slots.Common.Components.Framework
{
    internal class SlotPopupsComponent : FrameworkSlotComponentBase, IErrorPopupFactory, IOutOfCoinsPopupFactory,
                                            ISlotPopupsFactory, IPaytablePopupFactory, ILevelUpPopupFactory
    {
        private readonly ISlotViewsFactory _slotViewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IShowOutOfCoinsCommand _showOutOfCoinsCommand;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly ISlotFeaturesProvider _featuresProvider;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;

        /// <summary>
        /// One instance is shared by every paytable and paylines showing.
        /// </summary>
        private readonly IShowingBehavior _paytableBehavior = new GenericShowingBehavior
        {
            ShowOptions = ShowingBehaviorOptions.Lock |
                          ShowingBehaviorOptions.KeepLock |
                          ShowingBehaviorOptions.CoverConstantViews |
                          ShowingBehaviorOptions.Rich
        };

        public SlotPopupsComponent(ISlotViewsFactory slotViewsFactory, IShowPopupCommand showPopupCommand, IShowOutOfCoinsCommand showOutOfCoinsCommand,
			IRewardsHandler rewardsHandler, ISlotFeaturesProvider featuresProvider, IFeaturedTriggeringSystem featuredTriggeringSystem)
        {
            _slotViewsFactory = slotViewsFactory;
            _showPopupCommand = showPopupCommand;
            _showOutOfCoinsCommand = showOutOfCoinsCommand;
            _rewardsHandler = rewardsHandler;
            _featuresProvider = featuresProvider;
            _featuredTriggeringSystem = featuredTriggeringSystem;
        }

        public Task ShowErrorPopupAsync(string message)
        {
            return _showPopupCommand.CreateAndShowPopupAsync<IErrorPopup, ErrorPopupResult>(this, popup => popup.Text = message);
        }

        public async Task ShowOutOfCoinsPopupAsync()
        {
            // A child view context is created for the out-of-coins flow and disposed when the
            // command's task finishes.
            using (var childContext = ViewContext.CreateChild())
            {
                await _showOutOfCoinsCommand.ExecuteAsync(this, StoreOpeningContext.CreateWithoutContext(StoreSourceType.FreeCoins), childContext);
            }
        }
        
        public async Task ShowFreeSpinsForeverPopupAsync()
        {
            await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.SlotsFreeSpinsForever, this);
        }
        
        public Task ShowOutOfCoinsExplanationPopupAsync()
        {
            return _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.SlotsOutOfCoinsExplanation, this);
        }
        
        public async Task ShowPaytablePopupAsync()
        {
            // The V1 paytable is optional and its result may lead to paylines; the V2 paytable
            // uses the default required creation and its result is ignored; any other UI type
            // throws ArgumentOutOfRangeException.
            switch (_featuresProvider.UiType)
            {
                case SlotUiType.Version1:
                {
                    var result = await ShowSlotPopupAsync<IPaytableV1Popup, PaytablePopupResult>(isRequired: false, behavior: _paytableBehavior);
                    if (result.IsCompleted)
                    {
                        await ProcessPaytablePopupResultAsync(result.Result);
                    }

                    break;
                }
                
                case SlotUiType.Version2:
                    await ShowSlotPopupAsync<IPaytableV2Popup, PaytablePopupResult>(behavior: _paytableBehavior);
                    break;
                
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private async Task ShowPaylinesPopupAsync()
        {
            var result = await ShowSlotPopupAsync<IPaylinesPopup, PaylinesPopupResult>(behavior: _paytableBehavior);
            if (result.IsCompleted)
            {
                await ProcessPaylinesPopupResultAsync(result.Result);
            }
        }

        private Task ProcessPaytablePopupResultAsync(PaytablePopupResult result)
        {
            // Only ToPaylines opens the paylines popup; each switch awaits a new popup, so
            // alternating between the two nests awaits until the user leaves with another result.
            return result != PaytablePopupResult.ToPaylines ? global::Core.Utils.TaskUtils.CompletedTask : ShowPaylinesPopupAsync();
        }

        private Task ProcessPaylinesPopupResultAsync(PaylinesPopupResult result)
        {
            return result != PaylinesPopupResult.ToPaytable ? global::Core.Utils.TaskUtils.CompletedTask : ShowPaytablePopupAsync();
        }

        /// <summary>
        /// With isRequired false, a view that cannot be created yields an empty OperationResult
        /// instead of showing anything.
        /// </summary>
        public async Task<OperationResult<TResult>> ShowSlotPopupAsync<TPopup, TResult>(Action<TPopup> initAction = null, bool isRequired = true,  IShowingBehavior behavior = null)
            where TPopup : class, IContentViewWithResult<TResult>
        {
            TPopup instance;

            if (isRequired)
            {
                instance = _slotViewsFactory.CreateAndInitialize<TPopup>();
            }
            else
            {
                if (!_slotViewsFactory.TryCreateAndInitialize(out instance))
                {
                    return new OperationResult<TResult>();
                }
            }

            // The view is disposed when showing finishes and on the early return for invalid
            // views.
            using (instance)
            {
                initAction?.Invoke(instance);

                // Views implementing IValidatableSlotView are checked after initAction, so the
                // callback's data can make a view invalid and skip showing it.
                if (instance is IValidatableSlotView validatable && !validatable.IsValid)
                {
                    return new OperationResult<TResult>();
                }

                return await _showPopupCommand.ShowPopupAsync(this, instance, behavior);
            }
        }

        public async Task ShowLevelUpPopupAsync()
        {
            // Level up is not a view popup here; it is handled as a fixed reward event through the
            // rewards handler.
            await _rewardsHandler.HandleAsync(this, RewardEvent.HappySixPersonalProgressLevelUp);
        }
    }
}
