/*
 * Counts repeated picks of a single item. WaitPicksAsync waits for a click and disables the button
 * while PickedAsync handlers run. It then decrements the remaining count and re-enables the button
 * while picks remain. FinishedAsync fires once none are left, and an AppException is thrown if the
 * count is not positive at the start.
 */
using Facebook.Common;
using Core;
using Core.Utils;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.Common.Managers.Picks.OnePick
{
    public class OneItemPickManager : IOneItemPickManager
    {
        public AsyncEvent PickedAsync { get; }
        public AsyncEvent FinishedAsync { get; }
        public ItemSelection Item { get; }
        public int LeftPicksAmount { get; private set; }

        private event Action ItemPicked = () => { };
        private CancellationTokenSource _endToken;

        public OneItemPickManager(int totalPicksAmount, ItemSelection item)
        {
            Item = item;
            Item.Button.Clicked += OnItemClicked;
            LeftPicksAmount = totalPicksAmount;
            PickedAsync = new AsyncEvent();
            FinishedAsync = new AsyncEvent();
        }

        public async Task WaitPicksAsync(CancellationToken token)
        {
            if (LeftPicksAmount <= 0) throw new AppException($"Invalid value of availble picks: {LeftPicksAmount}!");

            _endToken = CancellationTokenSource.CreateLinkedTokenSource(token);
            while (LeftPicksAmount > 0 && !token.IsCancellationRequested)
            {
                try
                {
                    await WaitPickAsync();
                    // Cancellation returns without firing FinishedAsync.
                    if (token.IsCancellationRequested) return;

                    Item.Button.Disabled = true;
                    await PickedAsync.Fire();

                    LeftPicksAmount--;
                    // With 3 picks the button re-enables after the first two and stays disabled
                    // after the third.
                    Item.Button.Disabled = LeftPicksAmount <= 0;
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            }
            await FinishedAsync.Fire();
        }

        private void OnItemClicked() => ItemPicked();

        /// <summary>
        /// Waits on the end token, which is linked to the caller's token, so cancelling the caller
        /// ends the wait.
        /// </summary>
        private Task WaitPickAsync()
            => TaskUtils.FromEvent(s => ItemPicked += s, s => ItemPicked -= s, _endToken.Token);
    }
}
