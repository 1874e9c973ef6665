/*
 * Shows the card discount tooltip on the mode selector. After the tooltip view is created
 * asynchronously, the controller may show the tooltip for the starting mode. On each purchase
 * bundles mode switch, it shows the tooltip again only for a mode index higher than any index
 * already shown, and only when the tooltip provider allows it. Each showing takes its text from
 * that mode's settings model and sets the expiration to the current time plus the model's
 * duration.
 */
using System;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Tooltips;
using BB.Bingo.RoomModules.CardDiscount.BffDiscountTooltip.Views;
using BB.Bingo.RoomModules.CardDiscount.Common;
using BB.Bingo.RoomModules.CardDiscount.Common.Models;
using BB.Bingo.Room.Common.Events;
using BB.Controllers;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Bingo.RoomModules.CardDiscount.BffDiscountTooltip
{
    internal class BffDiscountTooltipController : ControllerBase
    {
        private readonly ICardDiscountViewsFactory _cardDiscountViewsFactory;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly ICardDiscountInfoProvider _cardDiscountInfoProvider;
        private readonly IModeSelectorTooltipProvider _modeSelectorTooltipProvider;
        private readonly BingoEventAggregator _bingoEventAggregator;

        private IBffDiscountTooltipView _discountTooltipView;
        /// <summary>
        /// Index of the mode the user last switched to, used to tell upward switches from downward
        /// ones.
        /// </summary>
        private int _currentModeIndex;
        /// <summary>
        /// Highest mode index counted as shown; it starts at the starting mode index even when no
        /// tooltip was shown on start.
        /// </summary>
        private int _maxShownIndex;

        public BffDiscountTooltipController(
            ICardDiscountViewsFactory cardDiscountViewsFactory,
            IBffModuleInfoProvider bffModuleInfoProvider,
            ICardDiscountInfoProvider cardDiscountInfoProvider,
            IModeSelectorTooltipProvider modeSelectorTooltipProvider,
            BingoEventAggregator bingoEventAggregator)
        {
            _cardDiscountViewsFactory = cardDiscountViewsFactory;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _cardDiscountInfoProvider = cardDiscountInfoProvider;
            _modeSelectorTooltipProvider = modeSelectorTooltipProvider;
            _bingoEventAggregator = bingoEventAggregator;
        }

        public override bool HasFastInitialization => true;

        private CardDiscountBffWidgetModel WidgetsModel => _cardDiscountInfoProvider.BffWidgetModel;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var operation = await _cardDiscountViewsFactory.CreateTooltipViewAsync(StopToken);
            // A cancelled creation, or a controller that died during the await, stops here before
            // any subscription; a view that did get created is disposed.
            if (operation.IsCancelled || IsControllerDead)
            {
                operation.DisposeIfCompleted();
                return;
            }
            
            _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
            _currentModeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
            _maxShownIndex = _currentModeIndex;

            _discountTooltipView = operation.Result;

            if (_modeSelectorTooltipProvider.IsActiveOnStart(ModeSelectorTooltipType.CardDiscount))
            {
                var settingsModel = GetSettingsModelForMode(_currentModeIndex);
                var expirationTime = Time.Now + settingsModel.TooltipDuration;

                _discountTooltipView.ShowTooltip(Canvas, settingsModel.Tooltip, expirationTime);
            }
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
            _discountTooltipView.DisposeIfNotNull();
        }

        protected override void OnDispose()
        {
        }
        
        /// <summary>
        /// Indexes the settings models directly, so a mode index outside their range throws.
        /// </summary>
        private ModeBadgeSettingsModel GetSettingsModelForMode(int modeIndex)
        {
            return WidgetsModel.ModeBadgeSettingsModels[modeIndex];
        }

        private void OnPurchaseBundlesModeSwitched(int index)
        {
            // True only for a switch to a higher index than the current one.
            var isModeChanged = _currentModeIndex < index;

            // Example: starting at 0, a switch to 2 shows the tooltip and raises the maximum to 2;
            // later switches to 1 or 2 do nothing, and a switch to 3 can show it again.
            if (_maxShownIndex < index &&
                _modeSelectorTooltipProvider.IsActiveOnModeSwitched(ModeSelectorTooltipType.CardDiscount, isModeChanged))
            {
                var settingsModel = GetSettingsModelForMode(index);
                var expirationTime = Time.Now + settingsModel.TooltipDuration;

                _discountTooltipView.ShowTooltip(Canvas, settingsModel.Tooltip, expirationTime);

                _maxShownIndex = index;
            }

            _currentModeIndex = index;
        }
    }
}
