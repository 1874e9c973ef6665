/*
 * Keeps the player's Blast state (game id, theme id, extra-pick balance and pick availability) in
 * one object that several interfaces expose. Check-update events, granted rewards, data fetches,
 * tutorial impressions and cell picks each build or pass a game-data model into a single private
 * Update, which overwrites all four values. Each entry point logs the balance change before
 * calling Update, because the log compares against the balance still stored. Balance changes are
 * observable and are also pushed to the featured-docks badge counter.
 */
using System;
using System.Linq;
using BB.Features.Blast.Common.Communication.Dto;
using BB.Features.Blast.Common.Convertors;
using BB.Features.Blast.Common.Models;
using BB.Features.Communication.User.Dto;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Common.Hud;
using BB.Utils;
using XLog;

namespace BB.Features.Blast.Common
{
    internal class BlastUpdateProcessor : ISaveUpCheckUpdateProcessor, IBlastEventDispatcher, IBlastCommunicationUpdater,
        IBlastDataContext, ISaveUpCurrencyProvider
    {
        /// <summary>
        /// Subscriptions go straight to the balance observable, so handlers are driven by Update
        /// assigning a new balance value.
        /// </summary>
        public event Action<int> CurrencyBalanceChanged
        {
            add => _extraPickBalance.ValueChanged += value;
            remove => _extraPickBalance.ValueChanged -= value;
        }

        private static readonly Logger Log = LogManager.Default.GetLogger("BlastUpdateProcessor");

        private readonly ObservableObject<int> _extraPickBalance = new(0);

        public BlastUpdateProcessor(IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository)
        {
            // Pushes each balance change to the dock badge counter under GameId; Update assigns
            // GameId before the balance, so the counter is keyed by the incoming game id.
            CurrencyBalanceChanged += balance => featuredDocksBadgeDataRepository.UpdateCounter(ItemType.Blast, GameId, balance);
        }
        
        public int GameId { get; private set; }
        public int ThemeId { get; private set; }
        public int CurrencyBalance => _extraPickBalance.Value;

        public bool IsPickAvailable { get; private set; }
        public bool IsEligibilityMode { get; private set; }

        public void Process(MetaEventsDto metaEvents)
        {
            var blast = metaEvents.blast;

            // Events without a blast section leave all state untouched.
            if (blast is null)
            {
                return;
            }

            var blastGameDataModel = BlastConverter.ConvertToBlastGameDataModel(blast.game_data);
            LogBalanceUpdated("checkUpdates", blastGameDataModel.ExtraPickBalance);
            Update(blastGameDataModel);
        }

        public void GiveExtraPicks(RewardModel reward)
        {
            // Adds the reward amount, truncated to int, to the stored balance: a balance of 4 and
            // an amount of 3 give 7. The game id comes from the reward's options, while theme and
            // pick availability keep their current values.
            var balance = _extraPickBalance.Value + (int)reward.Amount;
            var blastGameDataModel = new BlastGameDataModel(reward.Options.Blast.Id, ThemeId, balance, IsPickAvailable);
            LogBalanceUpdated("reward", blastGameDataModel.ExtraPickBalance);
            Update(blastGameDataModel);
        }

        public void UpdateGetData(BlastDataModel model)
        {
            LogBalanceUpdated("getData", model.Info.GameData.ExtraPickBalance);
            Update(model.Info.GameData);
        }

        public void UpdateProcessTutorial(BlastInfoModel model)
        {
            LogBalanceUpdated("tutorialImpression", model.GameData.ExtraPickBalance);
            Update(model.GameData);
        }

        public void UpdatePickCell(BlastPickCellModel model)
        {
            var totalSpendCount = (int)model.SpendExtraPickRewards.Sum(r => r.Amount);
            var totalWinCount = (int)model.WinExtraPickRewards.Sum(r => r.Amount);
            
            // The stored balance is the reported balance minus both totals: a reported 10 with 2
            // spent and 3 won stores 5.
            var balance = model.Info.GameData.ExtraPickBalance - (totalSpendCount + totalWinCount);

            var blastGameDataModel = new BlastGameDataModel(
                model.Info.GameData.GameId,
                model.Info.GameData.ThemeId,
                balance,
                model.Info.GameData.IsPickAvailable);
            Log.Info($"Blast pick cell spend extra pick rewards amount: {totalSpendCount}, win extra pick rewards amount: {+totalWinCount}");
            
            LogBalanceUpdated("pickCell", blastGameDataModel.ExtraPickBalance);
            Update(blastGameDataModel);
        }

        private void Update(BlastGameDataModel blastGameDataModel)
        {
            GameId = blastGameDataModel.GameId;
            ThemeId = blastGameDataModel.ThemeId;
            _extraPickBalance.Value = blastGameDataModel.ExtraPickBalance;
            IsPickAvailable = blastGameDataModel.IsPickAvailable;
        }

        private void LogBalanceUpdated(string placeOfUpdate, int newBalance)
        {
            // Must run before Update: once the balance is overwritten the two values always match
            // and nothing would be logged.
            if (newBalance == CurrencyBalance)
            {
                return;
            }

            Log.Info($"Blast balance updated from {placeOfUpdate}. Previous value: {CurrencyBalance}, new value: {newBalance}");
        }
    }
}
