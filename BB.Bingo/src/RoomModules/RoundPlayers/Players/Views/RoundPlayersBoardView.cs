/*
 * Shows a compact board of players and recent winners, where each "item_{n}" node supplies one
 * player placeholder and one winner placeholder. Player views are placed by index and disposed
 * when cleared. Winner views are kept in a queue and always removed without disposal, so they stay
 * usable after they leave the board. ShiftWinnerViewAsync fills winner slots in order until the
 * queue grows past the configured board capacity. After that, each new winner goes into the last
 * slot, the "shift_up" animation plays, every view moves up one slot, and the oldest view is
 * handed back. ExpandButtonClicked passes on clicks of "expand_btn".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Bingo.RoomModules.RoundPlayers.Common;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using JetBrains.Annotations;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Views
{
    internal class RoundPlayersBoardView : UiControl, IRoundPlayersBoardView
    {
        [NotNull]
        private readonly IControlComponentHolder _boardStates;

        [NotNull]
        private readonly IControlComponentHolder _playersStates;

        [NotNull]
        private readonly List<ContainerNode> _playersPlaceholders = new List<ContainerNode>();

        [NotNull]
        private readonly List<ContainerNode> _winnersPlaceholders = new List<ContainerNode>();

        [NotNull]
        private readonly Queue<IPlayerView> _winnerViewsQueue;

        private readonly int _boardCapacity;

        /// <summary>
        /// The event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action ExpandButtonClicked = () => { };

        public RoundPlayersBoardView(
            [NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager,
            [NotNull] IRoundPlayersInfoProvider roundPlayersInfoProvider)
            : base(rootNode, contentManager)
        {
            _boardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("players_board");
            _playersStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("players_list");

            _boardCapacity = roundPlayersInfoProvider.Config.BoardCapacity;

            foreach (var item in rootNode.FindByIdPattern<ContainerNode>("item_{0}"))
            {
                _playersPlaceholders.Add(item.FindByIdAndVerify<ContainerNode>("player_ph"));
                _winnersPlaceholders.Add(item.FindByIdAndVerify<ContainerNode>("winner_ph"));
            }

            var expandButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("expand_btn");
            expandButton.Clicked += () => ExpandButtonClicked();

            // The extra slot covers the moment when the new winner has been enqueued but the
            // oldest one has not yet been dequeued.
            _winnerViewsQueue = new Queue<IPlayerView>(_boardCapacity + 1);
        }

        public void AddPlayerView(IPlayerView playerView, int position)
        {
            // position indexes the list of player placeholders directly, so an out-of-range
            // position throws.
            _playersPlaceholders[position].AddChild(playerView);
        }

        public void ClearPlayers()
        {
            // Player views are disposed here, unlike winner views, which ClearWinners only
            // detaches.
            _playersPlaceholders.ForEach(p => p.RemoveAllChildren(ComponentRemoveMode.Dispose));
        }

        public async Task<IPlayerView> ShiftWinnerViewAsync(IPlayerView winner, CancellationToken token)
        {
            _winnerViewsQueue.Enqueue(winner);

            IPlayerView shiftedOutPlayerView = null;

            // With capacity 3, winners one to three go to slots 0, 1 and 2, chosen as Count - 1.
            // The fourth makes Count 4, which is more than 3, so the oldest is dequeued and
            // returned to the caller while the new one enters through the shift.
            if (WinnersMustBeShifted())
            {
                shiftedOutPlayerView = _winnerViewsQueue.Dequeue();
                await ShiftWinnersAsync(winner, token);
            }
            else
            {
                _winnersPlaceholders[_winnerViewsQueue.Count - 1].AddChild(winner);
            }

            // On cancellation null is returned and no animation plays, even when a view was
            // dequeued above.
            if (token.IsCancellationRequested)
            {
                return null;
            }

            winner.ShowWinnerAnimation();

            return shiftedOutPlayerView;
        }

        public IReadOnlyList<IPlayerView> GetWinnerViews()
        {
            // A snapshot ordered from the oldest winner to the newest.
            return _winnerViewsQueue.ToArray();
        }

        public void ClearWinners()
        {
            // Winner views are detached without disposal, and the queue is emptied so the next
            // winner starts again at slot 0.
            _winnersPlaceholders.ForEach(winner => winner.RemoveAllChildren(ComponentRemoveMode.WithoutDisposing));
            _winnerViewsQueue.Clear();
        }

        public void Show()
        {
            _boardStates.ToState("show");
        }

        public void Hide()
        {
            _boardStates.ToState("hide");
        }

        private bool WinnersMustBeShifted()
        {
            return _winnerViewsQueue.Count > _boardCapacity;
        }

        private async Task ShiftWinnersAsync(IContentView winner, CancellationToken token)
        {
            // At this moment the last placeholder holds both the previous winner and the new one.
            // ShiftViews later moves the first child of each slot up one, which leaves the new
            // winner alone in the last slot.
            _winnersPlaceholders.Last().AddChild(winner);

            await _playersStates.ToStateAsync("shift_up", token);
            // The state goes back to "default" right after the animation, before the views are
            // moved.
            _playersStates.ToState("default");

            // When cancelled, the views are not moved, although the queue has already been
            // updated.
            if (token.IsCancellationRequested)
            {
                return;
            }
            ShiftViews();
        }

        private void ShiftViews()
        {
            // For i = 0 the oldest view is detached and the view from slot 1 moves into slot 0,
            // and so on. The last slot is never emptied, because it keeps the newest winner.
            for (int i = 0; i < _winnersPlaceholders.Count - 1; i++)
            {
                _winnersPlaceholders[i].RemoveAllChildren(ComponentRemoveMode.WithoutDisposing);
                var node = _winnersPlaceholders[i + 1].Children.
                    FirstOrDefault();

                if (node != null)
                {
                    node.RemoveFromParent(ComponentRemoveMode.WithoutDisposing);
                    _winnersPlaceholders[i].AddChild(node);
                }
            }
        }
    }
}
