/*
 * Shows one HogWild pick item with its coin reward and a multiplied amount, and sends scene events
 * for the reveal, multiply and static states. SetWinnings stores a multiply event name based on
 * how many Multiplier picks in the current round come up to and including this item. PickAsync and
 * Static then reuse that stored name. The name stays empty for items without a coin reward, and it
 * has no value at all until SetWinnings runs.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.ScatterGame.HogWild.Views
{
    internal class HogWildItemView : PickItemView
    {
        private readonly GameStateModel _state;
        private readonly IEventSender _eventSender;
        private readonly AbstractTextRendererNode[] _multipliedWinAmountTexts;
        private string _multiplyEventName;

        public HogWildItemView(IPickButtonView button, GameStateModel state, IEventSender eventSender)
            : base(button)
        {
            _state = state;
            _eventSender = eventSender;
            // Collects every text node with this id, so the multiplied amount is written to all of
            // them at once.
            _multipliedWinAmountTexts = button.Button.FindAllById<AbstractTextRendererNode>("txt_win_amount_mult").ToArray();
        }

        public override async Task PickAsync()
        {
            var itemEventName = CommonEventNames.GetShowItemEventName(PickActionEventsMapping.Mapping[Model.Action]);
            await Task.WhenAll(
                SendItemEventAsync(itemEventName),
                base.PickAsync());

            // Only a PickAgain item also sends the multiply event through the event sender. For
            // any other action a completed task is used, so the WhenAll below waits only on the
            // item event.
            var multiplyTask = Model.Action == PickAction.PickAgain
                ? _eventSender.SendSpecificEventAsync(_multiplyEventName)
                : TaskUtils.CompletedTask;

            await Task.WhenAll(
                SendItemEventAsync(_multiplyEventName),
                multiplyTask);
        }

        public override async void Static()
        {
            base.Static();
            var staticEventName = CommonEventNames.GetFlowDefinedEventName(_multiplyEventName, true);
            await SendItemEventAsync(staticEventName);
        }

        protected override void SetWinnings(PickItemModel model)
        {
            // Reset first, so a model without a coin reward does not keep the event name left by
            // an earlier model.
            _multiplyEventName = string.Empty;
            if (!model.Rewards.IsNullOrEmpty() && model.Rewards.TryGetValue(PickGameRewardType.Coins, out var reward))
            {
                // While the item is still playable, the unmultiplied amount is shown:
                // DisplayAmount 500 with Multiplier 5 shows 100, and the multiplied text below
                // shows 500. When it is not playable, both texts show the full amount.
                var displayAmount = model.IsPlayable ? reward.DisplayAmount / reward.Multiplier : reward.DisplayAmount;
                WinAmountTexts.ChangeTexts(displayAmount.ToCommaSeparatedString());

                var multipliersCount = 0;
                // Counts Multiplier picks in round order, stopping at this model (matched by
                // reference), and this model counts itself if it is a Multiplier. For picks
                // [Multiplier, Reward, Multiplier, this] the count is 2. If the model is not in
                // the list, every multiplier in the round is counted.
                foreach (var pick in _state.CurrentRoundPicks)
                {
                    if (pick.Action == PickAction.Multiplier)
                    {
                        multipliersCount++;
                    }
                    if (ReferenceEquals(model, pick))
                    {
                        break;
                    }
                }

                _multiplyEventName = CommonEventNames.GetMultiplyItemEventName(multipliersCount);
                _multipliedWinAmountTexts.ChangeTexts(reward.DisplayAmount.ToCommaSeparatedString());
            }
        }
    }
}
