using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Data;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Components.Framework
{
    internal class SlotBettingComponent : FrameworkSlotComponentBase
    {
        private readonly IBettingManager _bettingManager;
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly ISlotStateProvider _slotStateProvider;
        private readonly ISlotScenesProvider _slotScenesProvider;
        private readonly ISpinBetsFactory _spinBetsFactory;
        
        private bool _initBettingUpdateComplete;
        private bool _carriedOverGiftsAdded;

        public SlotBettingComponent(IBettingManager bettingManager,
                                    ISlotDataModelsHolder dataModelsHolder,
                                    ISlotStateProvider slotStateProvider,
                                    ISlotScenesProvider slotScenesProvider,
                                    ISpinBetsFactory spinBetsFactory)
        {
            _bettingManager = bettingManager;
            _dataModelsHolder = dataModelsHolder;
            _slotStateProvider = slotStateProvider;
            _slotScenesProvider = slotScenesProvider;
            _spinBetsFactory = spinBetsFactory;
        }
        
        protected override void OnInitialize()
        {
            // Subscribed for the component's whole lifetime, not only while started, so data
            // refreshes received while stopped still update bets.
            _dataModelsHolder.SlotDataReceived += UpdateBettingAndGifts;
        }

        protected override void OnStart()
        {
            _bettingManager.BetChanged += BettingManagerOnBetChanged;

            // delayed start init betting in case of disable state while refresh
            if (!_initBettingUpdateComplete)
            {
                UpdateBettingAndGifts(_dataModelsHolder.SlotDataModel);
                _initBettingUpdateComplete = true;
            }
        }

        protected override void OnStop()
        {
            _bettingManager.BetChanged -= BettingManagerOnBetChanged;
        }

        protected override void OnDispose()
        {
            _dataModelsHolder.SlotDataReceived -= UpdateBettingAndGifts;
        }

        #region Private methods

        private void BettingManagerOnBetChanged(SpinBet bet)
        {
            if (_slotStateProvider.BonusSpins.IsActive)
            {
                var currentBonusSpinFlow = _dataModelsHolder.CurrentFlowData.GetFirstOfTypeOrDefault<BonusSpinResultData>();
                // -1 is passed when no BonusSpinResultData is in the current flow.
                var bonusSpinType = currentBonusSpinFlow?.BonusSpinType ?? -1;
                _slotScenesProvider.BackgroundScene.SwitchToBonusSpins(bet.ProgressiveJackpotEligibility, bonusSpinType);
            }
            else
            {
                _slotScenesProvider.BackgroundScene.SwitchToRegularSpins(bet.ProgressiveJackpotEligibility);
            }
        }

        private void UpdateBettingAndGifts(SlotCityModel model)
        {
            _bettingManager.UpdateBets();
            // The active bet is reset to the initial index on every data refresh, discarding the
            // player's previous choice.
            _bettingManager.SetActiveBet(_bettingManager.GetInitialBetIndex(), true);
            
            // update client state if we have some gifted spins left from last session
            if (model.PlayerState.GiftedSpins > 0)
            {
                // The carried-over count is added to the client state once; later data refreshes
                // carry the same remaining count.
                if (!_carriedOverGiftsAdded)
                {
                    _slotStateProvider.GiftedSpins.AddSpins(model.PlayerState.GiftedSpins);
                    _carriedOverGiftsAdded = true;
                }

                // By default we shouldn't override bet for spins providing by machine
                // but we do this because we don't have the ability to permanently disable spins
                var overriddenGiftBet = _spinBetsFactory.GenerateOverriddenBet(model.PlayerState.GiftedSpinBet, BetOverrideSource.GiftSpins);
                // Gift spins are played at the bet stored with them, not at the player's chosen
                // bet.
                _bettingManager.OverrideBet(overriddenGiftBet);
            }
        }

        #endregion
    }
}
