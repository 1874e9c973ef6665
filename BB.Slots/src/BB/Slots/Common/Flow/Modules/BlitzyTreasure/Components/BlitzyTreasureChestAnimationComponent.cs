/*
 * Drives the chest feature's animations for a slot machine. A view is created when the component
 * initializes and is attached into a container's "chest_placeholder" node, where it plays the
 * chest appear, win-amount roll-up and chest open animations. ShowInitialWinAmountAnimationAsync
 * records the payline amount, and SetResultingWinAmount later rolls up from that amount, so the
 * initial call must come first. Bet changes and Reset detach the view from its parent. Disposal
 * also destroys the view and clears the stored amount.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.WheelOfOffers.Utils;
using BB.MonosyneExt;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views;
using BB.Slots.Common.Info;
using BB.Slots.Common.Views;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using XLog;

#pragma warning disable 0649

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Components
{
    internal class BlitzyTreasureChestAnimationComponent : FrameworkSlotComponentBase, IBlitzyTreasureChestAnimationService
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(BlitzyTreasureChestAnimationComponent));
        
        private readonly ISlotViewsFactory _slotViewsFactory;
        private readonly IBettingManager _bettingManager;
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        
        private IBlitzyTreasureChestAnimationView _view;
        /// <summary>
        /// Win amount shown before the chest opens, and the base that SetResultingWinAmount adds
        /// credit rewards to. It is zero until ShowInitialWinAmountAnimationAsync runs, and zero
        /// again after disposal.
        /// </summary>
        private long _paylineAmount;
        
        public BlitzyTreasureChestAnimationComponent(
            ISlotViewsFactory slotViewsFactory,
            IBettingManager bettingManager,
            ISlotDataModelsHolder dataModelsHolder
        )
        {
            _slotViewsFactory = slotViewsFactory;
            _bettingManager = bettingManager;
            _dataModelsHolder = dataModelsHolder;
        }
        
        protected override void OnInitialize()
        {
            _view = _slotViewsFactory.CreateAndInitialize<IBlitzyTreasureChestAnimationView>();
        }

        protected override void OnStart()
        {
            // The handler is attached only while the component is running, because OnStop detaches
            // it. A bet change while stopped therefore does not detach the view.
            _bettingManager.BetChanged += OnBetChanged;
        }

        protected override void OnStop()
        {
            _bettingManager.BetChanged -= OnBetChanged;
        }
        
        public Task ShowChestAppearAnimationAsync(ContainerNode container)
        {
            Log.Info("Chest feature activated.");
            
            // The found node is used without a check, so the container passed in must contain the
            // placeholder.
            container
                .FindById<ContainerNode>("chest_placeholder")
                .AddChild(_view);
            
            return _view.ShowChestAppearAnimationAsync();
        }
        
        public Task ShowInitialWinAmountAnimationAsync(long amount)
        {
            Log.Info($"Win amount {amount.ToCommaSeparatedString()} animated.");
            
            _paylineAmount = amount;
            // The roll-up starts at zero and ends at the full payline amount, for example 0 to
            // 5,000.
            return ShowWinAmountAnimationAsync(0, amount);
        }
        
        public Task ShowChestOpenAnimationAsync(IReadOnlyList<RewardModel> rewards)
        {
            var rewordString = string.Join(", ", rewards.Select(r => r.ToRewardString()));
            
            Log.Info("Chest opeped with following rewards: " + rewordString);
            
            return _view.ShowChestOpenAnimationAsync(rewards);
        }
        
        public void SetResultingWinAmount(IReadOnlyList<RewardModel> rewards)
        {
            // Only Credits rewards add to the total. For example, a payline of 5,000 plus credit
            // rewards of 2,000 and 500 gives 7,500, and a spins reward adds nothing.
            var totalAmount = _paylineAmount + rewards.Where(r => r.Type == RewardType.Credits).Sum(r => r.Amount);
            
            // The roll-up task is not returned, so the caller continues while it plays.
            ShowWinAmountAnimationAsync(_paylineAmount, totalAmount);
        }

        private Task ShowWinAmountAnimationAsync(long from, long to)
        {
            return _view.ShowWinAmountAnimationAsync(from, to, GetRollUpInfo(from, to));
        }
        
        public void Reset()
        {
            // Because of this guard, Reset can be called again when the view is already detached,
            // for example by both the reset node and a bet change.
            if (_view.HasParent())
            {
                _view.RemoveFromParent();
            }
        }
        
        protected override void OnDispose()
        {
            // Returns early when the view was never created or was already disposed, so a second
            // disposal does nothing.
            if (_view == null)
            {
                return;
            }

            Log.Info("Chest feature disposed.");
            
            _paylineAmount = 0;
            
            Reset();
            
            _view.Dispose();
            _view = null;
        }
        
        private void OnBetChanged(SpinBet spinBet)
        {
            Reset();
        }
        
        private RollupInfo GetRollUpInfo(long from, long to)
        {
            // The win-to-bet ratio selects the roll-up info. With a total bet of 1,000, rolling
            // 5,000 to 7,500 passes 2, because integer division drops the remainder.
            return RollupInfo.GetInfo((to - from) / _bettingManager.ActiveBet.TotalBet, _dataModelsHolder.MachineDataModel.Info);
        }
    }
}
