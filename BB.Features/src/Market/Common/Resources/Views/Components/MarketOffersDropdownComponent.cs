/*
 * Offers dropdown. It builds reward components from offer_ nodes and drives the offers_cont state
 * holder through closed, open, close and purchase transitions whose state names contain the number
 * of visible rewards. Opening subscribes to the input manager's propagating events, and closing or
 * locking unsubscribes. As a result, outside touches, Escape and the mouse wheel close the
 * dropdown only while it is open. State records Closed, Opened or Locked for callers.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Market.Common.Models.Behaviors;
using BB.Features.SaveUpGame;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Market.Common.Resources.Views.Components
{
    internal class MarketOffersDropdownComponent : IMarketOffersDropdownComponent
    {
        /// <summary>
        /// Transitions exist for 1 to 3 rewards; opening needs at least 2, so a single reward
        /// always stays closed.
        /// </summary>
        private const int MaxSupportedRewardsCount = 3;
        private const int MinRewardsCountToShowDropdown = 2;
        private const int MinSupportedRewardsCount = 1;

        private readonly InputManager _inputManager;
        private readonly ContainerNode _rootNode;
        private readonly IControlComponentHolder _dropdownStates;

        public MarketOffersDropdownComponent(InputManager inputManager, ContainerNode rootNode)
        {
            _inputManager = inputManager;
            _rootNode = rootNode;
            _dropdownStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("offers_cont");

            ReplacingTooltipTarget = rootNode.FindByIdAndVerify<ContainerNode>("replacing_offer_tooltip_target");
            // Builds the list through SaveUpComponentUtils.CreateList, passing the "offer_" prefix
            // and a factory that makes a MarketOfferRewardComponent from an id and a node.
            RewardComponents = SaveUpComponentUtils.CreateList<IMarketOfferRewardComponent>(
                rootNode,
                "offer_",
                (id, node) => new MarketOfferRewardComponent(id, node)
            );
        }

        public ContainerNode ReplacingTooltipTarget { get; }
        public MarketOffersDropdownState State { get; private set; }
        public System.Collections.Generic.IReadOnlyList<IMarketOfferRewardComponent> RewardComponents { get; }

        /// <summary>
        /// Always marks the dropdown closed and drops the input handler. The closed_N state is
        /// applied only for 1 to 3 offers: 2 gives closed_2, while 0 or 4 leaves the visual state
        /// unchanged.
        /// </summary>
        public void SetupClosed(int shownOffersCount)
        {
            SetDropdownClosed();

            if (shownOffersCount >= MinSupportedRewardsCount && shownOffersCount <= MaxSupportedRewardsCount)
            {
                _dropdownStates.ToState($"closed_{shownOffersCount}");
            }
        }

        /// <summary>
        /// Counts visible reward components, not the number passed to SetupClosed. With 3 visible
        /// it goes to open_to_3 and completes when that transition finishes. Outside 2 to 3 it
        /// returns at once and leaves State unchanged.
        /// </summary>
        public async Task OpenAsync()
        {
            var rewardsCount = RewardComponents.Count(x => x.IsVisible);
            if (rewardsCount < MinRewardsCountToShowDropdown || rewardsCount > MaxSupportedRewardsCount)
                return;

            SetDropdownOpened();

            var stateName = $"open_to_{rewardsCount}";
            await _dropdownStates.ToStateAsync(stateName);
        }

        /// <summary>
        /// Stops listening to input, so outside touches cannot close it. A later SetupClosed, Close
        /// or open call changes State again.
        /// </summary>
        public void Lock()
        {
            Unsubscribe();
            State = MarketOffersDropdownState.Locked;
        }

        /// <summary>
        /// State becomes Closed even when the visible count is out of range; only the close_from_N
        /// transition is skipped then.
        /// </summary>
        public void Close()
        {
            SetDropdownClosed();

            var rewardsCount = RewardComponents.Count(x => x.IsVisible);
            if (rewardsCount < MinRewardsCountToShowDropdown || rewardsCount > MaxSupportedRewardsCount)
                return;

            _dropdownStates.ToState($"close_from_{rewardsCount}");
        }

        /// <summary>
        /// Steps from N visible rewards to N minus one, so 3 gives purchase_3_to_2. The dropdown
        /// stays open and keeps listening to input.
        /// </summary>
        public void MoveDown()
        {
            var rewardsCount = RewardComponents.Count(x => x.IsVisible);
            if (rewardsCount < MinRewardsCountToShowDropdown || rewardsCount > MaxSupportedRewardsCount)
                return;

            SetDropdownOpened();

            var stateName = $"purchase_{rewardsCount}_to_{rewardsCount - 1}";
            _dropdownStates.ToState(stateName);
        }

        private void SetDropdownClosed()
        {
            Unsubscribe();
            State = MarketOffersDropdownState.Closed;
        }

        private void SetDropdownOpened()
        {
            // Subscribe runs on every open. Any earlier handler is removed first, so it is attached
            // only once.
            Unsubscribe();
            Subscribe();
            State = MarketOffersDropdownState.Opened;
        }

        private void Subscribe()
        {
            _inputManager.PropagatingEvent += OnInputManagerPropagatingEvent;
        }

        private void Unsubscribe()
        {
            _inputManager.PropagatingEvent -= OnInputManagerPropagatingEvent;
        }

        /// <summary>
        /// A touch outside the root's bounding rect is marked accepted and closes the dropdown,
        /// while touches inside pass through unchanged. Escape and any wheel event also close it.
        /// </summary>
        private void OnInputManagerPropagatingEvent(Event e)
        {
            var touchEvent = e as TouchEvent;
            if (touchEvent != null && !_rootNode.IsInPoint(touchEvent.Touch.Location, _rootNode.CalculateBoundingRect()))
            {
                touchEvent.Accept();
                Close();
            }

            var keyEvent = e as KeyEvent;
            var wheelEvent = e as WheelEvent;
            if ((keyEvent != null && keyEvent.KeyCode == Monosyne.Input.Keys.Escape) || wheelEvent != null)
            {
                Close();
            }
        }
    }
}
