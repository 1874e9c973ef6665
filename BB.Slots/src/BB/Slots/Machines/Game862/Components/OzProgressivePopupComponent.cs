/*
 * Shows the personal progressive goal popup for the active apparatus and bet, and wires the
 * apparatus info button to reopen it. Each apparatus activation hides the button during bonus
 * spins. The first activation outside bonus spins subscribes the click handler and shows a
 * non-animated popup, unless a level-up is pending. Each apparatus run with a pending level-up
 * shows the animated popup and then clears IsNextLevelAchieved. Dispose removes both event
 * subscriptions and the click handler.
 */
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.BonusSpin.Views;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Info;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Popups.Base;
using BB.Slots.Machines.Game862.Services;
using Monosyne;
using Monosyne.EventArgs;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;
using Component = Monosyne.Components.GameComponent;

namespace BB.Slots.Machines.Game862.Components
{
    /// <summary>
    /// Allows to show progressive popup.
    /// </summary>
    internal class OzProgressivePopupComponent : FrameworkSlotComponentBase, IOzProgressiveLevelUpdater
    {
        private readonly MachineEventsAggregator _eventsAggregator;
        private readonly IBettingManager _bettingManager;
        private readonly IApparatusManager _apparatusManager;
        private readonly IPersonalProgressiveV2DataRepository _dataRepository;
        private readonly ISlotPopupsFactory _popupsFactory;
        private readonly ISlotStateProvider _slotStateProvider;
        /// <summary>
        /// Found on the first activation and cached by the ??= assignment, so later activations
        /// reuse the same node.
        /// </summary>
        private ButtonNode _progressiveInfoButton;

        // Prevents cases where the popup is being cut off when progressive level is raising right before a regular spin.
        private bool _wasPopupShown;

        public OzProgressivePopupComponent(
            MachineEventsAggregator eventsAggregator,
            IBettingManager bettingManager,
            IApparatusManager apparatusManager,
            IPersonalProgressiveV2DataRepository dataRepository,
            ISlotPopupsFactory popupsFactory,
            ISlotStateProvider slotStateProvider)
        {
            _eventsAggregator = eventsAggregator;
            _bettingManager = bettingManager;
            _apparatusManager = apparatusManager;
            _dataRepository = dataRepository;
            _popupsFactory = popupsFactory;
            _slotStateProvider = slotStateProvider;
        }

        /// <summary>
        /// The public setter lets other code flag a level-up. The flag controls whether the first
        /// regular-spin popup is skipped and whether a run shows the animated popup.
        /// </summary>
        public bool IsNextLevelAchieved { get; set; }

        private bool IsBonusSpin => _slotStateProvider.BonusSpins.IsActive;

        private async Task ShowProgressiveGoalPopupAsync(bool animate)
        {
            // Progress is fetched at show time for the active apparatus id and active bet index,
            // so the popup reflects the bet in use when it opens.
            var personalProgressData = _dataRepository.GetPersonalProgress(_apparatusManager.ActiveApparatus.Id, _bettingManager.ActiveBet.Index);
            await _popupsFactory.ShowSlotPopupAsync<IProgressiveGoalPopupView, Unit>(p => p.WithProgressData(personalProgressData, animate));
        }

        protected override void OnInitialize()
        {
            _eventsAggregator.ApparatusActivated.Subscribe(PerformProgressiveOperation);
            _eventsAggregator.ApparatusRun.Subscribe(NextLevelAchievedHandler);
        }

        private async void PerformProgressiveOperation(IApparatus apparatus)
        {
            _progressiveInfoButton ??= apparatus.BackGroup.Container.FindById<ButtonNode>("btn_info");
            // Visibility is reapplied on every activation, so the button returns on the next
            // activation outside bonus spins.
            _progressiveInfoButton.Visible = !IsBonusSpin;

            if (!IsBonusSpin)
            {
                await SetupRegularSpinProgressiveAsync();
            }
        }

        private async Task SetupRegularSpinProgressiveAsync()
        {
            // Once this flag is set, later activations stop here, which keeps Clicked from being
            // subscribed more than once.
            if (_wasPopupShown)
            {
                return;
            }

            _wasPopupShown = true;
            _progressiveInfoButton.Clicked += OnInfoButtonClicked;

            // A pending level-up skips this static popup, and the animated one is shown by
            // NextLevelAchievedHandler on the next run.
            if (IsNextLevelAchieved == false)
            {
                await ShowProgressiveGoalPopupAsync(animate: false);
            }
        }

        private async void NextLevelAchievedHandler(IApparatus apparatus)
        {
            if (IsNextLevelAchieved)
            {
                await ShowProgressiveGoalPopupAsync(IsNextLevelAchieved);
                // The flag is reset only after the popup task finishes, so each flagged level-up
                // produces one animated popup.
                IsNextLevelAchieved = false;
            }
        }

        private async void OnInfoButtonClicked()
        {
            await ShowProgressiveGoalPopupAsync(animate: false);
        }

        protected override void OnDispose()
        {
            _eventsAggregator.ApparatusActivated.Unsubscribe(PerformProgressiveOperation);
            _eventsAggregator.ApparatusRun.Unsubscribe(NextLevelAchievedHandler);

            // The button stays null when no activation has happened, so removing the handler is
            // guarded.
            if (_progressiveInfoButton != null)
            {
                _progressiveInfoButton.Clicked -= OnInfoButtonClicked;
            }
        }
    }
}
