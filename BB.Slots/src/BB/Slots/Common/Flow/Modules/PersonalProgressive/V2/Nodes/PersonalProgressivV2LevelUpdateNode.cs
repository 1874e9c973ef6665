/*
 * Flow node that runs after new spin data arrives carrying personal progressive data, except on
 * bonus spins. When the repository reports a level change, it plays the upgrade presentation for
 * the new level, writes that progress to the apparatus, returns the bottom panel to its
 * ready-to-spin state and then lets the play-mode switcher choose a mode. These steps run strictly
 * in that order, each awaited before the next. Without a level change the node does nothing and
 * only reports the token state.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Flow.Modules.Spin.Data;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Bottom;
using BB.Slots.Common.Ui.Bottom.States;
using Core.Utils;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Nodes
{
    internal class PersonalProgressivV2LevelUpdateNode : IFlowNode<EmptyNodeResult>
    {
        private readonly IPersonalProgressiveLevelUpdateService _levelUpdateService;
        private readonly IPlayModeSwitcher _playModeSwitcher;
        private readonly IBettingManager _bettingManager;
        private readonly IBottomUiManager _bottomUiManager;
        private readonly ISlotStateProvider _slotStateProvider;
        private readonly IPersonalProgressiveV2DataRepository _dataRepository;

        /// <summary>
        /// Registers the node to run after GetNewDataNode, and only when the predicate accepts the
        /// new data; the lambda passes just the apparatus and token, so the new data itself is not
        /// read here.
        /// </summary>
        public static readonly FlowTaskSource<PersonalProgressivV2LevelUpdateNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<PersonalProgressivV2LevelUpdateNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(a, t),
            PersonalProgressivePresentPredicate);

        public PersonalProgressivV2LevelUpdateNode(IPersonalProgressiveLevelUpdateService levelUpdateService, 
            IPlayModeSwitcher playModeSwitcher, IBettingManager bettingManager, IBottomUiManager bottomUiManager, 
            ISlotStateProvider slotStateProvider, IPersonalProgressiveV2DataRepository dataRepository)
        {
            _levelUpdateService = levelUpdateService;
            _playModeSwitcher = playModeSwitcher;
            _bettingManager = bettingManager;
            _bottomUiManager = bottomUiManager;
            _slotStateProvider = slotStateProvider;
            _dataRepository = dataRepository;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, CancellationToken token)
        {
            // The flag is read from the shared repository, not from this spin's data, so whatever
            // set it decides whether the upgrade runs.
            if (_dataRepository.IsProgressiveLevelChanged)
            {
                // Progress is looked up per machine and per active bet index, so a level change
                // applies to the current bet's progress only.
                var personalProgressData = _dataRepository.GetPersonalProgress(apparatus.Id, _bettingManager.ActiveBet.Index);
                await _levelUpdateService.ShowUpgradeAsync(personalProgressData.Level);
                // The new progress is applied only after the upgrade presentation has finished.
                PersonalProgressV2Util.SetPersonalProgress(apparatus, personalProgressData);
                ReleaseBottomPanel(apparatus);
                await _playModeSwitcher.ChoosePlayModeAsync();
            }

            return EmptyNodeResult.FromTokenState(token);
        }

        private void ReleaseBottomPanel(IApparatus apparatus)
        {
            // Starts from a copy of the current bottom UI state so the bet tier panel keeps its
            // present visibility when switched to ready-to-spin.
            var currentState = _bottomUiManager.CopyActualBottomUiState(apparatus);
            var state = new BottomUiStateBuilder(currentState)
                .FromSlotState(_slotStateProvider)
                .ReadyToSpin(currentState.BetTierPanelState.IsVisible)
                .Build();
            
            _bottomUiManager.UpdateBottomUiState(apparatus, state);
        }

        /// <summary>
        /// All three checks must hold: a spin result, no strict bonus spin result and progressive
        /// data; bonus spins are therefore skipped here, unlike in the remove node.
        /// </summary>
        private static bool PersonalProgressivePresentPredicate(NewDataResult newData)
        {
            return Utils.IsPresent<SpinResultData>(newData.Data) &&
                   !Utils.IsPresentStrict<BonusSpinResultData>(newData.Data) &&
                   Utils.IsPresent<PersonalProgressiveV2Data>(newData.Data);
        }
    }
}
