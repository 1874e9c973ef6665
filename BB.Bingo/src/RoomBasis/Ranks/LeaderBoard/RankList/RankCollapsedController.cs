/*
 * Shows one collapsed leaderboard row: the most recent winner if there is one, otherwise the first
 * user who has not won. While started it listens to the rank table model. Row changes at index 0
 * rebuild the row. Each winner update is queued through `_taskQueuer` and plays its row animation
 * there. A count of queued updates sets the view's time scale, so animations run faster as updates
 * pile up. `OnInitialize` creates the view, `OnStart` and `OnStop` subscribe and unsubscribe in
 * pairs, and `OnDispose` releases the view.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views;
using Core.Utils;
using Monosyne.MVC;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList
{
    class RankCollapsedController : RankListControllerBase
    {
        /// <summary>
        /// Base time scale; `CheckAnimationSpeed` multiplies it according to the backlog.
        /// </summary>
        private const float AnimSpeed1X = 1f;
        
        private readonly IUiFactory _uiFactory;
        private readonly IRankItemViewProvider _rankItemViewProvider;
        private IRankCollapsedView _collapsedListView;
        /// <summary>
        /// Winner animations are queued here and run against `StopToken`.
        /// </summary>
        private readonly TaskQueuer _taskQueuer = new TaskQueuer(1);

        /// <summary>
        /// Number of winner updates queued but not yet finished; drives the animation speed.
        /// </summary>
        private int _queueTaskCount;
        /// <summary>
        /// Id of the user shown in the row; 0 means the row is empty.
        /// </summary>
        private int _currentUserId;

        public RankCollapsedController(IUiFactory uiFactory, IRankItemViewProvider rankItemViewProvider)
        {
            _uiFactory = uiFactory;
            _rankItemViewProvider = rankItemViewProvider;
        }

        protected override void OnInitialize()
        {
            _collapsedListView = _uiFactory.Create<IRankCollapsedView>(true);
        }

        protected override void OnStart()
        {
            // Resets the backlog and speed so a new start begins at normal speed, whatever an
            // earlier run left behind.
            _queueTaskCount = 0;
            _collapsedListView.SetTimeScale(AnimSpeed1X);
            
            InitializeList();
            SubscribeModelEvents(RankUserTableModel);

            UserListPlaceholder.AddChild(_collapsedListView);
        }

        protected override void OnStop()
        {
            UnSubscribeModelEvents(RankUserTableModel);
            UserListPlaceholder.RemoveChild(_collapsedListView);
        }

        protected override void OnDispose()
        {
            _collapsedListView.Dispose();
        }
        
        /// <summary>
        /// The count is raised before the speed check, so the new update already counts toward the
        /// speed-up.
        /// </summary>
        private async void OnWinnerUpdate(int index, RankUser user)
        {
            IncreaseTaskCount();
            CheckAnimationSpeed();
            
            await _taskQueuer.PerformInQueue(() => PlayWinUserAnimationAsync(index, user), StopToken);
        }

        /// <summary>
        /// Only a change at the first row can change which user the collapsed row shows.
        /// </summary>
        private void OnRowChanged(int index, int count)
        {
            if (index == 0)
            {
                InitializeList();
            }
        }

        private void OnFlushWinners()
        {
            _rankItemViewProvider.ClearWinners();
        }

        private void SubscribeModelEvents(RankUserTableModel model)
        {
            model.WinnerUpdate += OnWinnerUpdate;
            model.FlushWinners += OnFlushWinners;
            model.RowsInserted += OnRowChanged;
            model.RowsRemoved += OnRowChanged;
        }
        
        private void UnSubscribeModelEvents(RankUserTableModel model)
        {
            model.WinnerUpdate -= OnWinnerUpdate;
            model.FlushWinners -= OnFlushWinners;
            model.RowsInserted -= OnRowChanged;
            model.RowsRemoved -= OnRowChanged;
        }

        /// <summary>
        /// Rebuilds the row only when the first-row user differs from the one shown, so repeated
        /// row events for the same user don't refill the view.
        /// </summary>
        private void InitializeList()
        {
            var firstRowUser = GetFirstRowUser(RankUserTableModel);

            if (firstRowUser == null)
            {
                _collapsedListView.ClearList();
                _currentUserId = 0;
                return;
            }

            if (_currentUserId != firstRowUser.Id)
            {
                _currentUserId = firstRowUser.Id;
                
                var rankItemView = _rankItemViewProvider.GetRankItemForRecycle(firstRowUser);
                _collapsedListView.FillCollapsedList(rankItemView.Content);
            }
        }

        /// <summary>
        /// Recording the id first stops a later `InitializeList` from refilling the row with this
        /// same user.
        /// </summary>
        private async Task PlayWinUserAnimationAsync(int index, RankUser current)
        {
            _currentUserId = current.Id;
            
            var rankItem = _rankItemViewProvider.GetRankItemForRecycle(current);
            rankItem.SetDescriptionType(RankDescriptionType.SetAnimated);

            // Checked again when the queued task actually starts, so the speed matches the backlog
            // at that moment.
            CheckAnimationSpeed();

            // A winner at index 0 is placed without animation; only lower rows play the win
            // animation.
            if (index > 0)
            {
                await _collapsedListView.PlayWinUserAnimationAsync(rankItem.Content);
            }
            else
            {
                _collapsedListView.FillCollapsedList(rankItem.Content);
            }
            
            DecreaseTaskCount();
        }
        
        /// <summary>
        /// Backlog to speed: 0–1 gives 1x, 2 gives 1.25x, 3–4 gives 1.5x, 5 gives 1.75x, 6 gives
        /// 2x, 7 or more gives 2.5x. For example, 4 pending updates give 1.5x.
        /// </summary>
        private void CheckAnimationSpeed()
        {
            var speed = AnimSpeed1X;
            
            if (_queueTaskCount > 6)
                speed *= 2.5f;
            else if (_queueTaskCount > 5)
                speed *= 2f;
            else if (_queueTaskCount > 4)
                speed *= 1.75f;
            else if (_queueTaskCount > 2)
                speed *= 1.5f;
            else if (_queueTaskCount > 1)
                speed *= 1.25f;

            _collapsedListView.SetTimeScale(speed);
        }

        private void IncreaseTaskCount()
        {
            _queueTaskCount++;
        }
        
        private void DecreaseTaskCount()
        {
            // Clamped at 0, so an extra decrease never makes the count negative.
            _queueTaskCount = Math.Max(--_queueTaskCount, 0);
        }
        
        /// <summary>
        /// Picks the last entry of `Winners`; with no winners, picks the first user in `UsersList`
        /// who is not a winner. Returns null if every user has won or the list is empty.
        /// </summary>
        private RankUser GetFirstRowUser(RankUserTableModel model)
        {
            var winners = model.Winners;
            
            if (winners.Count > 0)
            {
                return winners[winners.Count - 1];
            }

            foreach (var user in model.UsersList)
            {
                if (!model.IsWinner(user))
                {
                    return user;
                }
            }

            return null;
        }
    }
}
