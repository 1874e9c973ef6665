/*
 * Presents the bet tier tooltip. It builds one BetTierButton per container key, fills them from
 * the betting manager's bet list, and marks each tier available when the balance covers its total
 * bet. The panel is shown or hidden through BetTooltipStateDistributor, toggled by the
 * aggregator's BetClicked event and also set from the bottom UI state. Picking a tier makes it the
 * active bet and hides the panel. Visibility is tracked in the current tooltip state, which is
 * updated as soon as an animation starts, and tier buttons are enabled only while the panel is
 * showing or shown.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.User.Inventory;
using BB.Features.User.Inventory.Coins;
using BB.MonosyneExt;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Ui.Bottom.States;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Bottom.V1;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    using JetBrains.Annotations;
    internal class BetTooltipV1Presenter : AbstractBottomUiPresenter<ContainerNode>
    {
        private readonly BetTooltipStateDistributor _betTooltipDestributor;
        [NotNull]
        private readonly Dictionary<int, ColorCorrectionNode> _buttonColors;
        [NotNull]
        private readonly Dictionary<int, ColorCorrectionNode> _buttonTextColors;
        [NotNull]
        private readonly IBettingManager _bettingManager;
        [NotNull]
        private readonly MachineEventsAggregator _aggregator;
        [NotNull]
        private readonly ICoinsEventProducer _eventProducer;
        [NotNull]
        private readonly Dictionary<int, BetTierButton> _tierButtons;
        [CanBeNull]
        private TooltipPresenterState _currentTooltipState;

        public BetTooltipV1Presenter([NotNull] ContainerNode panel,
            [NotNull] Dictionary<int, ContainerNode> buttonContainers,
            [NotNull] Dictionary<int, ColorCorrectionNode> buttonColors,
            [NotNull] Dictionary<int, ColorCorrectionNode> buttonTextColors,
            [NotNull] IColorDataProvider colorData,
            [NotNull] ISlotViewsFactory viewsFactory,
            [NotNull] IBettingManager bettingManager,
            [NotNull] MachineEventsAggregator aggregator,
            [NotNull] ICoinsEventProducer eventProducer,
            [NotNull] ISlotUserSession slotSession) : base(panel, colorData)
        {
            // Starts as hidden, so the first BetClicked shows the panel and an incoming hidden
            // state counts as no change.
            _currentTooltipState = new TooltipPresenterState {IsVisible = false};
            _tierButtons = new Dictionary<int, BetTierButton>();
            // Created before the handlers below are attached, so the Hiding event raised by its
            // constructor reaches none of them.
            _betTooltipDestributor = new BetTooltipStateDistributor(Container);
            _buttonColors = buttonColors;
            _buttonTextColors = buttonTextColors;
            _bettingManager = bettingManager;
            _aggregator = aggregator;
            _eventProducer = eventProducer;
            _bettingManager.BetListChanged += UpdateBetList;
            _betTooltipDestributor.TooltipShown += OnTooltipShown;
            _betTooltipDestributor.TooltipHidden += OnTooltipHidden;
            _betTooltipDestributor.TooltipShowing += OnTooltipShowing;
            _betTooltipDestributor.TooltipHiding += OnTooltipHiding;
            _aggregator.BetClicked.Subscribe(TogglePanel);
            _eventProducer.Changed += CheckAvailability;
            foreach (var buttonContainer in buttonContainers)
            {
                // Button keys must match bet Index values in AllBets, since UpdateBetList and
                // CheckAvailability look tiers up by that index.
                var button = new BetTierButton(buttonContainer.Key, buttonContainer.Value);
                _tierButtons[buttonContainer.Key] = button;
                button.TierSelected += SelectTier;
                ICustomBetInstructionView instruction;
                if (viewsFactory.TryCreate(out instruction))
                {
                    // A button without an instruction container rejects the view, and it is
                    // disposed here because nothing else holds it.
                    if (!button.TrySetCustomInstruction(instruction))
                    {
                        instruction.Dispose();
                    }
                }

                ICustomBetBadgeView badgeView;
                if (viewsFactory.TryCreate(out badgeView))
                {
                    // The badge is given the tier key as its index.
                    button.SetBadge(badgeView, buttonContainer.Key);
                }
            }

            // Fills the buttons and checks availability once at start instead of waiting for the
            // first events; the second argument of CheckAvailability is not used.
            UpdateBetList(_bettingManager.AllBets);
            CheckAvailability(slotSession.Balance, 0);
        }

        public override void Adjust()
        {
            foreach (var node in _buttonColors.Values)
            {
                AdjustNode(node, "tier_bet_cont");
            }

            foreach (var node in _buttonTextColors.Values)
            {
                AdjustNode(node, "tier_bet_text_cont");
            }
        }

        private void TogglePanel()
        {
            // Reads the tracked flag, which flips when an animation starts, so a second click
            // mid-animation reverses it.
            if (_currentTooltipState.IsVisible)
            {
                _betTooltipDestributor.Hide();
            }
            else
            {
                _betTooltipDestributor.Show();
            }
        }

        private void CheckAvailability(long balance, long previous)
        {
            foreach (KeyValuePair<int, BetTierButton> button in _tierButtons)
            {
                // First throws if no bet has this button's index. A tier is available when its
                // total bet is at most the balance: a total bet of 500 is available with a balance
                // of 500 and dimmed with 499.
                var betSum = _bettingManager.AllBets.First(b => b.Index == button.Key).TotalBet;
                button.Value.SetAvailable(betSum <= balance);
            }
        }

        private void OnTooltipShowing()
        {
            // Showing and Hiding notify the aggregator right away, so listeners such as the
            // paytable button react at the start of the animation.
            _aggregator.BetTooltipShown.Raise();
            _currentTooltipState.IsVisible = true;
            ToggleButtons(true);
        }

        private void OnTooltipHiding()
        {
            _aggregator.BetTooltipHidden.Raise();
            _currentTooltipState.IsVisible = false;
            ToggleButtons(false);
        }

        /// <summary>
        /// Shown and Hidden repeat the flag and button update once the animation ends.
        /// </summary>
        private void OnTooltipHidden()
        {
            _currentTooltipState.IsVisible = false;
            ToggleButtons(false);
        }

        private void OnTooltipShown()
        {
            _currentTooltipState.IsVisible = true;
            ToggleButtons(true);
        }

        private void ToggleButtons(bool isEnabled)
        {
            foreach (KeyValuePair<int, BetTierButton> button in _tierButtons)
            {
                // Overrides the Disabled value set by SetUnlocked, but locked tiers remain
                // invisible.
                button.Value.Button.Disabled = !isEnabled;
            }
        }

        private void SelectTier(int tier)
        {
            // Activates the chosen tier, then hides the panel through the same path as an external
            // state update so the tracked state is replaced.
            _bettingManager.SetActiveBet(tier, true);
            UpdatePanelState(new TooltipPresenterState {IsVisible = false});
        }

        private void UpdateBetList([NotNull] IEnumerable<SpinBet> bets)
        {
            foreach (var bet in bets)
            {
                // Throws if a bet carries an index that has no button.
                var button = _tierButtons[bet.Index];
                button.SetBetText(bet.Value.ToCommaSeparatedString());
                button.SetUnlocked(bet.IsUnlocked);
                button.SetEligibility(bet.HasJackpot, bet.ProgressiveJackpotEligibility);
            }
        }

        public override void UpdateState([NotNull] BottomUiState state)
        {
            UpdatePanelState(state.BetTierPanelState);
        }

        private void UpdatePanelState(TooltipPresenterState state)
        {
            // Only a state that differs from the tracked one starts an animation, so repeated
            // identical states from UpdateState do nothing.
            if (_currentTooltipState == null || !_currentTooltipState.Equals(state))
            {
                if (state.IsVisible)
                {
                    _betTooltipDestributor.Show();
                }
                else
                {
                    _betTooltipDestributor.Hide();
                }

                // The passed object becomes the tracked state, and the Showing and Hiding handlers
                // later write IsVisible on it.
                _currentTooltipState = state;
            }
        }

        public override void Dispose()
        {
            _bettingManager.BetListChanged -= UpdateBetList;
            _betTooltipDestributor.TooltipShown -= OnTooltipShown;
            _betTooltipDestributor.TooltipHidden -= OnTooltipHidden;
            _betTooltipDestributor.TooltipShowing -= OnTooltipShowing;
            _betTooltipDestributor.TooltipHiding -= OnTooltipHiding;
            _betTooltipDestributor.Dispose();
            _aggregator.BetClicked.Unsubscribe(TogglePanel);
            _eventProducer.Changed -= CheckAvailability;
            foreach (var tier in _tierButtons)
            {
                // Each tier button removes its click handler.
                tier.Value.DisposeIfNotNull();
            }
        }
    }
}
