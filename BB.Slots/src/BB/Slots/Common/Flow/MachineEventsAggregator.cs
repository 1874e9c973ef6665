/*
 * Declares the machine's shared event hub: each public readonly field is an EventSource that any
 * system can subscribe to or raise, so publishers and listeners never reference each other
 * directly. Some sources carry no payload while others carry a typed argument such as an
 * apparatus, a count, an amount or a tuple of models. Some are fed by other types, for example
 * SlotStateProvider forwards its spin-mode counters into the bonus and gifted spin events. Dispose
 * releases the event sources it lists, so listeners should expect no further raises once the
 * aggregator is disposed.
 */
using System;
using BB.Assets;
using BB.Features.City.Models;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui;
using BB.Slots.Common.Views;
using Core.Events;
using JetBrains.Annotations;
using Monosyne.Scene;

namespace BB.Slots.Common.Flow
{
    /// <summary>
    /// Exposes typed public events available to access by any system
    /// It's just a collection of events without implementation
    /// </summary>
    [UsedImplicitly]
    internal class MachineEventsAggregator : IDisposable
    {
        /// <summary>
        /// Carries no payload, unlike the three apparatus events below, which pass the affected
        /// IApparatus to handlers.
        /// </summary>
        public readonly EventSource ApparatusTouched = new EventSource();
        public readonly EventSource<IApparatus> ApparatusRun = new EventSource<IApparatus>();
        public readonly EventSource<IApparatus> ApparatusActivated = new EventSource<IApparatus>();
        public readonly EventSource<IApparatus> ApparatusDeactivated = new EventSource<IApparatus>();
        public readonly EventSource SpinClicked = new EventSource();
        public readonly EventSource AutoSpinClicked = new EventSource();
        public readonly EventSource StopClicked = new EventSource();
        public readonly EventSource PickGameEnded = new EventSource();
        public readonly EventSource AutoSpinStopClicked = new EventSource();
        public readonly EventSource PaytableClicked = new EventSource();
        public readonly EventSource BetClicked = new EventSource();
        /// <summary>
        /// Carries a bool chosen by whoever raises it; handlers must read the flag rather than
        /// treat every raise alike.
        /// </summary>
        public readonly EventSource<bool> MaxBetClicked = new EventSource<bool>();
        public readonly EventSource BetIncreaseClicked = new EventSource();
        public readonly EventSource BetDecreaseClicked = new EventSource();
        /// <summary>
        /// Payline info is shown with a string argument, while HidePaylineInfo below carries
        /// nothing.
        /// </summary>
        public readonly EventSource<string> ShowPaylineInfo = new EventSource<string>();
        public readonly EventSource BetTooltipShown = new EventSource();
        public readonly EventSource BetTooltipHidden = new EventSource();
        public readonly EventSource HidePaylineInfo = new EventSource();
        public readonly EventSource ShowBetInfo = new EventSource();
        public readonly EventSource HideBetInfo = new EventSource();
        public readonly EventSource PanelUiStateChanged = new EventSource();
        public readonly EventSource OpenCollections = new EventSource();
        public readonly EventSource CollectionsShown = new EventSource();
        public readonly EventSource CollectionsHidden = new EventSource();
        public readonly EventSource LevelUpCoinsFlyToBalance = new EventSource();

        /// <summary>
        /// Reports collection tooltip changes as a TooltipPresenterState value instead of the
        /// separate shown and hidden events above.
        /// </summary>
        public readonly EventSource<TooltipPresenterState> CollectionsStateChanged = new EventSource<TooltipPresenterState>();

        /// <summary>
        /// Spin lifecycle signals with no payload; subscribers read any spin details from other
        /// sources.
        /// </summary>
        public readonly EventSource SpinReady = new EventSource();
        public readonly EventSource SpinStarted = new EventSource();
        public readonly EventSource SpinStopped = new EventSource();

        public readonly EventSource BonusSpinsStarted = new EventSource();
        public readonly EventSource BonusSpinsEnded = new EventSource();
        /// <summary>
        /// SlotStateProvider raises these four from the SpinUsed and SpinsAdded callbacks of its
        /// gifted and bonus spin modes, passing the callback's int through unchanged.
        /// </summary>
        public readonly EventSource<int> GiftedSpinUsed = new EventSource<int>();
        public readonly EventSource<int> GiftedSpinAdded = new EventSource<int>();        
        public readonly EventSource<int> BonusSpinUsed = new EventSource<int>();
        public readonly EventSource<int> BonusSpinsAdded = new EventSource<int>();
        
        /// <summary>
        /// Amounts are long, matching the long values used by CityLevelUp below.
        /// </summary>
        public readonly EventSource<long> BonusWinningsAdded = new EventSource<long>();
        public readonly EventSource<long> BonusWinningsRestored = new EventSource<long>();

        /// <summary>
        /// Asks the win indicator to update with a pair of values; the WinIndicatorData half can
        /// come from Utils.GetWinIndicatorData, which yields WinIndicatorData.Empty when the spin
        /// result holds no coin meter update.
        /// </summary>
        public readonly EventSource<Tuple<WinIndicatorData, RollupInfo>> UpdateWinIndicator =
            new EventSource<Tuple<WinIndicatorData, RollupInfo>>();
        /// <summary>
        /// Raised separately from UpdateWinIndicator, so listeners can tell a request apart from
        /// its completion.
        /// </summary>
        public readonly EventSource WinIndicatorUpdated = new EventSource();

        public readonly EventSource LevelUpPresented = new EventSource();
        /// <summary>
        /// Pairs a CityProgressModel with a long value in one tuple, so a handler receives both in
        /// a single call.
        /// </summary>
        public readonly EventSource<Tuple<CityProgressModel, long>> CityLevelUp = new EventSource<Tuple<CityProgressModel, long>>();

        /// <summary>
        /// Passes two CityProgressModel instances; handlers tell them apart only by their position
        /// in the tuple.
        /// </summary>
        public readonly EventSource<Tuple<CityProgressModel, CityProgressModel>> CityProgressChanged =
            new EventSource<Tuple<CityProgressModel, CityProgressModel>>();

        /// <summary>
        /// Disposes each source it names in turn, not in the order the fields are declared.
        /// </summary>
        public void Dispose()
        {
            ApparatusRun.Dispose();
            ApparatusActivated.Dispose();
            ApparatusDeactivated.Dispose();
            ApparatusTouched.Dispose();
            SpinClicked.Dispose();
            AutoSpinClicked.Dispose();
            StopClicked.Dispose();
            AutoSpinStopClicked.Dispose();
            PaytableClicked.Dispose();
            BetClicked.Dispose();
            MaxBetClicked.Dispose();
            BetIncreaseClicked.Dispose();
            BetDecreaseClicked.Dispose();
            ShowPaylineInfo.Dispose();
            BetTooltipShown.Dispose();
            BetTooltipHidden.Dispose();
            HidePaylineInfo.Dispose();
            ShowBetInfo.Dispose();
            HideBetInfo.Dispose();
            PanelUiStateChanged.Dispose();
            OpenCollections.Dispose();
            CollectionsShown.Dispose();
            CollectionsHidden.Dispose();

            SpinReady.Dispose();
            SpinStarted.Dispose();
            SpinStopped.Dispose();
            
            BonusSpinsStarted.Dispose(); 
            BonusSpinsEnded.Dispose(); 
            GiftedSpinUsed.Dispose();             
            GiftedSpinAdded.Dispose();
            BonusSpinUsed.Dispose(); 
            BonusSpinsAdded.Dispose();

            BonusWinningsAdded.Dispose();
            BonusWinningsRestored.Dispose();
            
            UpdateWinIndicator.Dispose();
            WinIndicatorUpdated.Dispose();

            LevelUpPresented.Dispose();
            CityLevelUp.Dispose();
            CityProgressChanged.Dispose();
            
            PickGameEnded.Dispose();
            LevelUpCoinsFlyToBalance.Dispose();
        }
    }
}
