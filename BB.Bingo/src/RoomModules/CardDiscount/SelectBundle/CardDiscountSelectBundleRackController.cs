/*
 * Plays the card discount effects on the pre-game purchase rack: the discount display on the mode
 * selector and the glow on the bundles. On start it takes the rack view from the room layout,
 * subscribes to mode updated and mode switched events, and shows the selected mode's discount. On
 * stop it hides both effects and unsubscribes. All data comes from ICardDiscountInfoProvider by
 * mode index, so its widget model and ModeDiscounts must be set before start.
 */
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Bingo.RoomModules.CardDiscount.Common;
using BB.Bingo.RoomModules.CardDiscount.Common.Models;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Utils;

namespace BB.Bingo.RoomModules.CardDiscount.SelectBundle
{
    internal class CardDiscountSelectBundleRackController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly ICardDiscountInfoProvider _cardDiscountInfoProvider;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        /// <summary>
        /// Assigned in OnStart; the two component properties below read through it, so they only
        /// work after OnStart has run.
        /// </summary>
        private IPurchaseBundleRackView _purchaseBundleRackView;

        public CardDiscountSelectBundleRackController(
            IBingoRoomLayoutView bingoRoomLayoutView, 
            ICardDiscountInfoProvider cardDiscountInfoProvider, 
            IBffModuleInfoProvider bffModuleInfoProvider,
            BingoEventAggregator eventAggregator)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _cardDiscountInfoProvider = cardDiscountInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _eventAggregator = eventAggregator;
        }

        public override bool HasFastInitialization => true;

        private IModeSelectorCardDiscountComponent ModeSelectorCardDiscountComponent =>
            _purchaseBundleRackView.ModeSelectorCardDiscountComponent;

        private ISelectBundleRackCardDiscountComponent SelectBundleRackCardDiscount =>
            _purchaseBundleRackView.SelectBundleRackView.SelectBundleRackCardDiscount;

        protected override void OnInitialize() {}

        /// <summary>
        /// Events are subscribed before the first await, so mode changes that arrive while the
        /// first animation plays are still handled.
        /// </summary>
        protected override async void OnStart()
        {
            _purchaseBundleRackView = _bingoRoomLayoutView.GetView<IPurchaseBundlesBaseView>().PurchaseBundlesView;
            _eventAggregator.Room.SelectBundles.ModeUpdated.Subscribe(OnModeUpdated);
            _eventAggregator.Room.SelectBundles.ModeSwitched.Subscribe(OnModeSwitched);
            var modeIndex = _bffModuleInfoProvider.SelectedModeIndex;
            await ShowDiscountAnimationsAsync(modeIndex);
        }

        protected override void OnStop()
        {
            ModeSelectorCardDiscountComponent.HideDiscountAnimation();
            SelectBundleRackCardDiscount.HideDiscountAnimation();
            _eventAggregator.Room.SelectBundles.ModeUpdated.Unsubscribe(OnModeUpdated);
            _eventAggregator.Room.SelectBundles.ModeSwitched.Unsubscribe(OnModeSwitched);
        }

        protected override void OnDispose() {}

        /// <summary>
        /// previousModeIndex holds modeIndex + 1, the next mode in the array. Example: with three
        /// modes, modeIndex 1 checks mode 2's ModeDiscountAvailable, while modeIndex 2 gives 3,
        /// which is out of range, so the result is false.
        /// </summary>
        private static bool NeedToRestartStars(int modeIndex, ModeDiscountModel[] modeDiscounts)
        {
            var previousModeIndex = modeIndex + 1;
            return modeDiscounts.Length > previousModeIndex && modeDiscounts[previousModeIndex].ModeDiscountAvailable;
        }

        /// <summary>
        /// A mode update replays the full show sequence for the current mode, without comparing it
        /// to the previous one.
        /// </summary>
        private async void OnModeUpdated(ModeChangedModel modeChangedModel) => 
            await ShowDiscountAnimationsAsync(modeChangedModel.CurrentModeIndex);

        private async void OnModeSwitched(ModeChangedModel modeChangedModel)
        {
            await UpdateDiscountAnimationAsync(modeChangedModel.Mode, modeChangedModel.CurrentModeIndex, modeChangedModel.PreviousModeIndex);
        }

        /// <summary>
        /// The mode selector is updated at once. The bundle glow states and then the glow
        /// animations run one after the other on the rack content's frame pulse, with StopToken
        /// passed along.
        /// </summary>
        private async Task ShowDiscountAnimationsAsync(int modeIndex)
        {
            ModeSelectorCardDiscountComponent.ShowDiscountAnimation(modeIndex, _cardDiscountInfoProvider.ModeDiscounts);
            var bundleDiscountModels = _cardDiscountInfoProvider.BffWidgetModel.ModeBadgeSettingsModels[modeIndex].BundleDiscountModels;
            var actions = new AbstractIntervalAction[]
            {
                SelectBundleRackCardDiscount.GetUpdatedGlowStates(bundleDiscountModels),
                SelectBundleRackCardDiscount.GetUpdatedGlowAnimations(bundleDiscountModels),
            };
            var framePulse = _purchaseBundleRackView.Content.GetFramePulse();
            await ActionUtils.StartActionAsync(new SequenceInterval(actions), framePulse, StopToken);
        }

        private async Task UpdateDiscountAnimationAsync(ModeModel mode, int modeIndex, int prevModeIndex)
        {
            // Glow only plays when moving to a higher mode index: switching from 0 to 1 gives
            // true, and from 2 to 1 gives false.
            var shouldShowDiscountGlow = modeIndex > prevModeIndex;
            var bundleDiscountModels = _cardDiscountInfoProvider.BffWidgetModel.ModeBadgeSettingsModels[modeIndex].BundleDiscountModels;
            var actions = new List<AbstractIntervalAction>();
            var modeDiscounts = _cardDiscountInfoProvider.ModeDiscounts;
            // When a later mode has a discount, the selector's stars are deactivated before the
            // glow steps and activated again after them, bracketing the sequence.
            var shouldRestartStars = NeedToRestartStars(modeIndex, modeDiscounts);
            ModeSelectorCardDiscountComponent.UpdateDiscountAnimation(modeIndex, modeDiscounts);
            if (shouldRestartStars)
                actions.Add(ModeSelectorCardDiscountComponent.GetDeactivateModesStarsAnimation());
            actions.Add(SelectBundleRackCardDiscount.GetUpdatedGlowStates(bundleDiscountModels));
            // Example: switching from mode 0 to an unlocked mode 1 while mode 2 has a discount
            // gives deactivate stars, glow states, glow animations, activate stars. Switching from
            // mode 2 down to mode 1 gives only the glow states step.
            if (shouldShowDiscountGlow && mode.Availability.IsUnlocked)
                actions.Add(SelectBundleRackCardDiscount.GetUpdatedGlowAnimations(bundleDiscountModels));
            if (shouldRestartStars)
                actions.Add(ModeSelectorCardDiscountComponent.GetActivateModesStarsAnimation());
            var framePulse = _purchaseBundleRackView.Content.GetFramePulse();
            await ActionUtils.StartActionAsync(new SequenceInterval(actions), framePulse, StopToken);
        }
    }
}
