/*
 * Waits for the player to start a spin and decides whether that spin may go ahead. In manual mode
 * it shows bet info, subscribes to the spin click before signalling readiness, waits for the
 * click, and then hides bet info. A one-time start source is reset to manual afterwards. StartSpin
 * is false when the balance cannot cover the bet, and GetNewDataNode's predicate uses that to
 * decide whether to request data.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Bottom;
using Core.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;

namespace BB.Slots.Common.Flow.Modules.Common.Nodes
{
    internal class IdleResult : IFlowNodeResult
    {
        #region -- Fields --

        public readonly bool StartSpin;

        #endregion


        #region -- Interface --

        public bool IsCanceled => false;

        public bool IsSkipped => false;

        #endregion


        #region -- Constructors --

        public IdleResult(bool startSpin)
        {
            StartSpin = startSpin;
        }

        #endregion
    }

    internal class IdleNode : IFlowNode<IdleResult>
    {
        #region -- Fields --

        /// <summary>
        /// This node has no predecessor result, so its lambda takes only the node, the apparatus
        /// and the token.
        /// </summary>
        public static readonly IFlowTaskSource<IdleNode, IdleResult> TaskSource =
            FlowTaskSource<IdleNode, IdleResult>.WithTask((s, a, t) => s.ExecuteAsync(t));

        private readonly IBottomUiManager _bottomUiManager;
        private readonly ISlotUserSession _slotUserSession;
        private readonly IBettingManager _bettingManager;
        private readonly ISlotStateProvider _slotStateProvider;
        private readonly MachineEventsAggregator _aggregator;

        #endregion


        #region -- Constructors --

        public IdleNode(
            IBottomUiManager bottomUiManager,
            ISlotUserSession slotUserSession,
            IBettingManager bettingManager,
            ISlotStateProvider slotStateProvider,
            MachineEventsAggregator aggregator
        )
        {
            _bottomUiManager = bottomUiManager;
            _slotUserSession = slotUserSession;
            _bettingManager = bettingManager;
            _slotStateProvider = slotStateProvider;
            _aggregator = aggregator;
        }

        #endregion


        #region -- Implementation --

        private async Task<IdleResult> ExecuteAsync(CancellationToken token)
        {
            if (_slotStateProvider.SpinStartSource == SpinStartSource.Manual)
            {
                _aggregator.ShowBetInfo.Raise();

                // The subscription is made before SpinReady is raised, so a click that reacts at
                // once to SpinReady is not missed.
                Task clicked = TaskUtils.FromEvent(
                    a => _aggregator.SpinClicked.Subscribe(a),
                    a => _aggregator.SpinClicked.Unsubscribe(a),
                    token
                );

                _aggregator.SpinReady.Raise();
                await clicked;

                _aggregator.HideBetInfo.Raise();
            }

            // This is checked after the manual branch, so a OneTime start skips the wait and is
            // switched back to Manual for the next idle pass.
            if (_slotStateProvider.SpinStartSource == SpinStartSource.OneTime)
            {
                _slotStateProvider.TrySetSpinStartSource(SpinStartSource.Manual);
            }

            return new IdleResult(!IsOutOfCoins());
        }

        /// <summary>
        /// Coins are short only when gifted spins are inactive, the start source is not Response,
        /// and the balance is below the total bet. Example: balance 50 with a total bet of 100 in
        /// manual mode gives true, so StartSpin is false. With gifted spins active, the same
        /// balance gives false.
        /// </summary>
        private bool IsOutOfCoins()
        {
            return !_slotStateProvider.GiftedSpins.IsActive
                   && _slotStateProvider.SpinStartSource != SpinStartSource.Response
                   && _slotUserSession.Balance < _bettingManager.ActiveBet.TotalBet;
        }

        #endregion
    }
}
