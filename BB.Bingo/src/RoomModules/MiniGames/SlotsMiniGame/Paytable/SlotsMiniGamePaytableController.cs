/*
 * Keeps the paytable's rows in step with the chosen bet and marks the row a spin won. A
 * ChangeBetEvent rebuilds the rows: each prize of the bet takes the paytable's row at its index,
 * and its reward view is loaded one prize after another. A HideRewardEvent clears every highlight.
 * The bet index and the row list are shared between the loading loop and Highlight, so Highlight
 * reaches only the rows already taken for the current bet.
 */
using System.Collections.Generic;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Events;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Paytable.Views;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Paytable
{
    /// <summary>
    /// Shows the chosen bet's prizes in the paytable, one row a prize (collection items in their
    /// own rows), and highlights the row a spin won.
    /// </summary>
    internal class SlotsMiniGamePaytableController : ControllerBase
    {
        /// <summary>
        /// Handed in at creation; BundleId goes to every reward view the factory builds.
        /// </summary>
        public class Parameters
        {
            public readonly MiniGameModel Model;
            public readonly IPaytableComponent Paytable;
            public readonly string BundleId;

            public Parameters(MiniGameModel model, IPaytableComponent paytable, string bundleId)
            {
                Model = model;
                Paytable = paytable;
                BundleId = bundleId;
            }
        }

        private readonly Parameters _parameters;
        private readonly ISlotsMiniGameRewardsViewFactory _rewardsViewFactory;
        /// <summary>
        /// Rows of the bet now shown, in prize order, so a row's position equals its prize index.
        /// </summary>
        private readonly List<IPayTableRowComponent> _rows = new List<IPayTableRowComponent>();

        /// <summary>
        /// The bet whose rows are loading or shown, -1 until the first ChangeBetEvent; a running
        /// load compares against it to notice it has been overtaken.
        /// </summary>
        private int _betIndex = -1;

        public SlotsMiniGamePaytableController(Parameters parameters, ISlotsMiniGameRewardsViewFactory rewardsViewFactory)
        {
            _parameters = parameters;
            _rewardsViewFactory = rewardsViewFactory;
        }

        /// <summary>
        /// Marks the row of the bet's prize at this index won and the others lost.
        /// </summary>
        public void Highlight(int prizeIndex)
        {
            // A prizeIndex outside the rows, such as -1, marks every row lost.
            for (var i = 0; i < _rows.Count; i++)
            {
                _rows[i].Highlight(i == prizeIndex);
            }
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Both events are consumed here and return true; any other event goes to the base
            // handler.
            switch (e)
            {
                case ChangeBetEvent changeBet:
                    ShowBet(changeBet.BetIndex);
                    return true;
                case HideRewardEvent _:
                    _rows.ForEach(r => r.DropHighlight());
                    return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// async void and never awaited by the event handler, so loads for successive bets can
        /// overlap; only the one matching the latest _betIndex keeps going.
        /// </summary>
        private async void ShowBet(int betIndex)
        {
            _betIndex = betIndex;
            // The previous bet's rows lose their rewards before the list is dropped, so a bet with
            // fewer prizes leaves no stale prizes showing.
            _rows.ForEach(r => r.ClearReward());
            _rows.Clear();

            var prizes = _parameters.Model.Bets[betIndex].Prizes;
            for (var i = 0; i < prizes.Length; i++)
            {
                var isHtg = prizes[i].Type == RewardType.CollectionItem;
                var row = _parameters.Paytable.GetPayRow(i, isHtg);
                // The row joins the list before its view loads, so Highlight already counts it.
                _rows.Add(row);

                // Views load one at a time: with three prizes, the second load starts only after
                // the first resolves.
                var result = await _rewardsViewFactory.CreateAsync(prizes[i], _parameters.BundleId, isHtg, StopToken);

                // Another bet was chosen while the view loaded: its rows are shown instead.
                if (!result.IsCompleted || _betIndex != betIndex || !IsControllerAlive)
                {
                    // A view that loaded but is no longer wanted is disposed here, since nothing
                    // else holds it.
                    if (result.IsCompleted)
                    {
                        result.Result.Dispose();
                    }

                    return;
                }

                // The view gets its prize before it is placed into the row.
                result.Result.SetReward(prizes[i]);
                row.SetReward(result.Result);
            }
        }
    }
}
