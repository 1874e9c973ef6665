/*
 * Flow node that reacts to new spin data carrying bonus spin data. When bonus spins are not active
 * it composes a start event, awaits the start popup, then sends the event to the state machine.
 * When they are active it compares the data's total spin count with the state's count and, for a
 * positive difference, shows an additional-spins popup and adds the difference to the state. The
 * returned result reflects the cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Flow.Modules.BonusSpin.Services;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services;
using BB.Slots.Common.Flow.StateMachine;
using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Nodes
{
    internal class StartBonusSpinsNode: IFlowNode<EmptyNodeResult>
    {
        private readonly ISlotStateMachine _slotStateMachine;
        private readonly ISlotStateProvider _slotStateProvider;
        private readonly IBonusPopupsFactory _bonusPopupsFactory;
        private readonly IPersonalProgressiveDataProvider _dataProvider;

        public StartBonusSpinsNode(ISlotStateMachine slotStateMachine, ISlotStateProvider slotStateProvider, IBonusPopupsFactory bonusPopupsFactory, IPersonalProgressiveDataProvider dataProvider)
        {
            _slotStateMachine = slotStateMachine;
            _slotStateProvider = slotStateProvider;
            _bonusPopupsFactory = bonusPopupsFactory;
            _dataProvider = dataProvider;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(NewDataResult dataResult, CancellationToken token)
        {
            // BonusSpinsPresentPredicate, given to WithTask together with this method, checks that
            // this data type is present.
            var bonusData = dataResult.Data.GetFirstOfType<BonusSpinResultData>();
            var personalProgLevel = _dataProvider.PersonalProgressLevel;

            if (!_slotStateProvider.BonusSpins.IsActive)
            {
                // If no start event can be composed, nothing is shown or sent. The popup's count
                // comes from the composed event, while type and multiplier come from bonusData.
                if (DefaultSlotEventsComposer.TryComposeBonusSpinsStart(dataResult.Data, false, false, out var bonusEvent))
                {
                    await _bonusPopupsFactory.ShowBonusStartPopupAsync(new BonusStartPopupParams
                    {
                        SpinsCount = bonusEvent.BonusData.SpinsCount,
                        SpinsType = bonusData.BonusSpinType,
                        Multiplier = bonusData.BonusMultiplier,
                        ProgressiveLevel = personalProgLevel,
                        IsAdditional = false
                    });
                    // The event is sent only after the start popup's task has finished.
                    await _slotStateMachine.SendEventAsync(bonusEvent);
                }
            }
            else
            {
                // Example: the state holds 3 spins and the data says 8, so spinsAdded is 5, the
                // popup shows 5 as additional and 5 are added. If the data count is not greater
                // than the state's count, no popup is shown and nothing is added.
                var spinsAdded = bonusData.SpinsCount - _slotStateProvider.BonusSpins.SpinsCount;
                if (spinsAdded > 0)
                {
                    await _bonusPopupsFactory.ShowBonusStartPopupAsync(new BonusStartPopupParams
                    {
                        SpinsCount = spinsAdded,
                        SpinsType = bonusData.BonusSpinType,
                        Multiplier = bonusData.BonusMultiplier,
                        ProgressiveLevel = personalProgLevel,
                        IsAdditional = true
                    });
                    
                    // A cancellation during the popup leaves the state's spin count unchanged.
                    if (!token.IsCancellationRequested)
                    {
                        _slotStateProvider.BonusSpins.AddSpins(spinsAdded);
                    }
                }
            }

            return EmptyNodeResult.FromTokenState(token);
        }

        private static bool BonusSpinsPresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<BonusSpinResultData>();
        }

        /// <summary>
        /// The lambda forwards the NewDataResult p and token t from GetNewDataNode to ExecuteAsync.
        /// </summary>
        public static readonly FlowTaskSource<StartBonusSpinsNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<StartBonusSpinsNode, EmptyNodeResult>
                .WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(p,t),
                     BonusSpinsPresentPredicate);
    }
}
