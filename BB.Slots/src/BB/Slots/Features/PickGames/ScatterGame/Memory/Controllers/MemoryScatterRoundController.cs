/*
 * Runs one round of the memory scatter game, where revealed items are compared in pairs to find
 * matches. PrepareRoundAsync wraps every pick model in a MemoryPickItem together with its view.
 * PlayRoundAsync then waits for button picks, classifies each pick as Pick, Match or Fail against
 * _previousItem, and runs a flow that reveals the item, updates state and processes the result.
 * The loop ends after FailCount fails or once every winning item is revealed, and FinishRoundAsync
 * then dims the rest and shows the collected rewards. RestoreRoundState rebuilds revealed items,
 * rewards and the fail count from saved picks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Info;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Models;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Views;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Items;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Controllers
{
    internal class MemoryScatterRoundController : PickGameRoundController
    {
        /// <summary>
        /// The round ends when _failsCount equals this value. The check uses ==, so it runs after
        /// every pick.
        /// </summary>
        private const int FailCount = 2;

        private static readonly Logger Log = LogManager.Default.GetLogger("MemoryScatterRoundController", null);

        private readonly List<MemoryPickItem> _pickItems;
        private readonly List<PickRewardModel> _collectedRewards;
        private readonly MemoryScatterItemViewFactory _itemViewFactory;
        private readonly IMemoryScatterRoundView _roundView;

        private int _failsCount;
        /// <summary>
        /// The first item of an open pair, or null when no pair is open.
        /// </summary>
        private MemoryPickItem _previousItem;

        public MemoryScatterRoundController(
            PickGameRoundParams parameters,
            ISlotDataModelsHolder dataModelsHolder,
            IShowPopupCommand showPopupCommand,
            ISlotErrorHandler slotErrorHandler,
            IPickGameApi api,
            IRewardViewFactory rewardViewFactory)
            : base(parameters, dataModelsHolder, showPopupCommand, slotErrorHandler, api)
        {
            _pickItems = new List<MemoryPickItem>(RoundView.Model.ItemsCount);
            _collectedRewards = new List<PickRewardModel>(RoundView.Model.ItemsCount);
            _itemViewFactory = new MemoryScatterItemViewFactory(rewardViewFactory);
            // Cast once to the memory-specific view interface; a view that does not implement it
            // throws InvalidCastException here.
            _roundView = (IMemoryScatterRoundView) RoundView;
        }

        protected override Task PrepareRoundAsync()
        {
            // Each item view gets a deferred query over all models that finds the winning items of
            // a given reward type. The query is evaluated only when called.
            var allModels = RoundView.Model.Picks.Select(p => new MemoryPickItemModel(p)).ToArray();
            for (var i = 0; i < RoundView.Model.Picks.Length; i++)
            {
                var buttonView = RoundView.Buttons[i];
                var model = allModels[i];
                var itemView = _itemViewFactory.Create(
                    model,
                    buttonView,
                    t => allModels.Where(item => item.IsWin && item.RewardType == t));
                buttonView.Button.AddOwnership(itemView);

                // The button id is stored so a picked button can be mapped back to its item.
                var item = new MemoryPickItem(i, buttonView.Button.Id, model, itemView);
                _pickItems.Add(item);
                Log.Debug($"{i}: {model}");
            }
            return base.PrepareRoundAsync();
        }

        protected override async Task PlayRoundAsync()
        {
            var finished = false;
            // Each play starts with no open pair.
            _previousItem = null;
            do
            {
                // Stop without finishing if the controller has been torn down, for example while
                // waiting for a pick.
                if (!IsControllerAlive)
                {
                    return;
                }

                EnableAllButtons();

                RoundView.ButtonsBundle.SubscribeEnabled();
                var buttonOperation = await WaitForPickAsync(RoundView);
                // A wait that did not complete loops back, and the buttons are enabled and
                // subscribed again.
                if (buttonOperation.IsCompleted)
                {
                    // Buttons are unsubscribed and disabled before the flow, so no second pick can
                    // start while this one is processed.
                    RoundView.ButtonsBundle.UnsubscribeAll();
                    DisableAllButtons();

                    // First throws if no item has the picked button's id.
                    var item = _pickItems.First(i => i.Id == buttonOperation.Result.Button.Id);
                    // The state is taken before the flow runs, so it compares against
                    // _previousItem as it was before this pick.
                    var state = GetFlowState(item);

                    // The flow steps are chained in this order: mark revealed and play sound,
                    // animate, apply the after-pick delta, then process the result. Marking the
                    // item revealed first is what lets WinAll below count it.
                    await new Flow(StopToken, "MemoryScatterFlow")
                        .WithVoid(() =>
                        {
                            item.MarkAsRevealed();
                            _roundView.PlaySound(state);
                        }, $"Play sound {state}")
                        .WithTask(() => AnimatePickAsync(item.View), $"Reveal item {item.Index}")
                        .WithTask(() => UpdateAfterPickStateAsync(item), "Update round state")
                        .WithTask(() => ProcessResultAsync(item, state), $"Process item {item.Index}")
                        .Run();

                    // Two Fail picks end the round even if matches remain; otherwise the round
                    // ends once every win item is revealed.
                    finished = _failsCount == FailCount || WinAll();
                }
            }
            while (!finished);
        }

        protected override void RestoreRoundState()
        {
            var picks = CurrentState.CurrentRoundPicks;
            if (picks.IsNullOrEmpty())
            {
                return;
            }

            var restored = picks.Select(p => new MemoryPickItemModel(p)).ToArray();
            var finalItems = new List<MemoryPickItem>(picks.Count);
            foreach (var model in restored)
            {
                // Each saved pick goes to the first unrevealed item with an equal model. First
                // throws if none is left.
                var item = _pickItems.First(i => i.HasEqualModel(model) && !i.IsRevealed);
                item.Static();

                // Fail items are skipped. A win equal to one already collected, meaning the second
                // half of a pair (Equals is also the match test in GetFlowState), is skipped too,
                // so each pair adds its reward only once.
                if (!item.IsWin || finalItems.Any(i => i.Equals(item)))
                {
                    continue;
                }
                SetReward(item.Reward);
                finalItems.Add(item);
            }

            // The fail count is rebuilt from the saved picks, so after two saved fails the loop
            // ends after its first pick.
            _failsCount = restored.Count(m => m.IsFail);
        }

        protected override async Task FinishRoundAsync()
        {
            if (IsControllerAlive)
            {
                // Every item still hidden is dimmed in parallel.
                await Task.WhenAll(
                    _pickItems
                        .Where(i => !i.IsRevealed)
                        .Select(i => i.View.DimAsync()));
            }

            // The outro is skipped when the result is NextRound.
            if (IsControllerAlive && CurrentState.Result != RoundResult.NextRound)
            {
                // When every win item was found, the completion reward goes first in the list
                // shown in the outro.
                if (WinAll() && Params.GameModel.CompletionReward != null)
                {
                    _roundView.PlaySound(MemoryFlowState.Win);
                    _collectedRewards.Insert(0, Params.GameModel.CompletionReward);
                }

                await _roundView.ShowOutroWithRewardsAsync(_collectedRewards, IsShareAvailable());
            }

            _pickItems.Clear();
        }

        private Task UpdateAfterPickStateAsync(MemoryPickItem item)
        {
            // The delta is optional; without it the state is only pushed to the view unchanged.
            if (item.Model.RawModel.AfterPickDelta != null)
            {
                CurrentState.Update(item.Model.RawModel.AfterPickDelta);
            }

            return Task.WhenAll(
                RoundView.SetStateAsync(CurrentState),
                RoundView.UpdateWidgetsAsync(CurrentState));
        }

        private MemoryFlowState GetFlowState(MemoryPickItem item)
        {
            // A non-win is Fail. A win equal to the open pair's item is Match. Any other win,
            // including one picked when no pair is open, is Pick.
            var state = MemoryFlowState.Pick;
            if (!item.IsWin)
            {
                state = MemoryFlowState.Fail;
            }
            else if (item.Equals(_previousItem))
            {
                state = MemoryFlowState.Match;
            }
            return state;
        }

        private Task ProcessResultAsync(MemoryPickItem item, MemoryFlowState state)
        {
            switch (state)
            {
                case MemoryFlowState.Pick:
                    return ProcessPickAsync(item);
                case MemoryFlowState.Match:
                    return ProcessMatchAsync(item);
                case MemoryFlowState.Fail:
                    return ProcessFailAsync(item);
            }
            // Any other state needs no processing.
            return TaskUtils.CompletedTask;
        }

        private async Task ProcessPickAsync(MemoryPickItem item)
        {
            // The first win of a pair is kept. A second win that does not match hides both again
            // and closes the pair.
            if (_previousItem == null)
            {
                Log.Info($"Save item {item.Index} ({item.Type})");
                _previousItem = item;
            }
            else
            {
                Log.Info($"Reset items {item.Index} ({item.Type}), {_previousItem.Index} ({_previousItem.Type})");
                await Task.WhenAll(item.ResetAsync(), _previousItem.ResetAsync());
                _previousItem = null;
            }
        }

        private async Task ProcessMatchAsync(MemoryPickItem item)
        {
            Log.Info($"Match items {item.Index}, {_previousItem.Index}. Reward {item.Type} (id = {item.Reward.Id}, amount = {item.Reward.DisplayAmount})");
            SetReward(item.Reward);
            // A new TaskCompletionSource is set before RevealScatter. The await below waits on it,
            // and this method does not complete it itself.
            RevealPickSource = new TaskCompletionSource<IOperationResult>();
            RevealScatter(-1, ProcessEventRequestArgs.MemoryScatterMatch(_previousItem.Index, item.Index));
            await Task.WhenAll(item.MatchAsync(), _previousItem.MatchAsync(), RevealPickSource.Task);
            _previousItem = null;
        }

        private async Task ProcessFailAsync(MemoryPickItem item)
        {
            _failsCount++;
            Log.Info($"Fail count {_failsCount}.");
            RevealPickSource = new TaskCompletionSource<IOperationResult>();
            RevealScatter(-1, ProcessEventRequestArgs.MemoryScatterFail(item.Index));
            // A fail also closes any open pair by hiding its first item again.
            if (_previousItem != null)
            {
                Log.Info($"Reset items {_previousItem.Index} ({_previousItem.Type}).");
                await _previousItem.ResetAsync();
                _previousItem = null;
            }
            await RevealPickSource.Task;
        }

        private bool WinAll()
        {
            // If no item is a win, All returns true for the empty sequence.
            return _pickItems.Where(i => i.IsWin).All(i => i.IsRevealed);
        }

        private void SetReward(PickRewardModel model)
        {
            // Rewards merge by type. For example, collected Coins 100 plus a new Coins 50 makes
            // the same entry 150. A Collection reward merges only when its Id matches the first
            // Collection already collected; otherwise it is added as a new entry.
            var collected = _collectedRewards.FirstOrDefault(c => c.Type == model.Type);
            PickRewardModel reward;
            if (collected != null && !(collected.Type == PickGameRewardType.Collection && collected.Id != model.Id))
            {
                collected.DisplayAmount += model.DisplayAmount;
                reward = collected;
            }
            else
            {
                reward = model.Clone();
                _collectedRewards.Add(reward);
            }

            _roundView.SetReward(reward);
        }
    }
}
