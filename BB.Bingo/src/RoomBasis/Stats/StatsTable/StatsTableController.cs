/*
 * Drives the stats panel of a bingo room. It caches players, cards, bingos left and balls to start
 * from room events, then redraws through RefreshView according to the current round state.
 * OnInitialize registers NullStatsView for the "stats" layout slot and creates the real view.
 * OnStart sets that view and subscribes, and OnStop unsubscribes and removes it, so the two must
 * pair. Treasure mods collected in a running round raise a chest counter, and each card purchase
 * reloads the chest icon. In a merged city an info button shows a tooltip for the city's
 * configured duration.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.Stats.Common;
using BB.Bingo.RoomBasis.Stats.StatsTable.Views;
using BB.Controllers;
using BB.Features.BingoGame;
using Core.Utils;
using BingoCell = BB.Bingo.RoomBasis.BingoCards.Card.Common.Models.CellModModel;
using BingoUserDataModel = BB.Bingo.Room.Common.Communication.Models.BingoUserDataModel;

namespace BB.Bingo.RoomBasis.Stats.StatsTable
{
    internal class StatsTableController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoSession _bingoSession;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundPlayer;
        private readonly IStatsViewsFactory _statsViewsFactory;
        private readonly IStatsInfoProvider _statsInfoProvider;

        private IStatsView _statsView;
        /// <summary>
        /// Counts treasure mods collected while the round is InProgress. It is reset to 0 when the
        /// round summary completes or when RefreshView sees the Summary state.
        /// </summary>
        private int _chestCounter;
        /// <summary>
        /// Last reported bingos left. RefreshView forces it to 0 in the Summary state.
        /// </summary>
        private int _bingosLeft;
        private int _playersCount;
        private int _cardsCount;
        private int _ballsToStart;
        /// <summary>
        /// Holds _bingosLeft as it was when the count was last shown as a total, that is, when the
        /// user won or the balls to start were in range. IsFewBingosLeft uses it as the base for
        /// its percentage threshold, and it stays 0 until that first happens.
        /// </summary>
        private int _totalBingos;
        /// <summary>
        /// Set by any reported user win and cleared only in the Summary state. The near-end pulse
        /// and sound can fire only while it is set.
        /// </summary>
        private bool _isBingosDecrease;

        public StatsTableController(IBingoRoomLayoutView layoutView, BingoEventAggregator eventAggregator,
            IBingoSession bingoSession, IBingoRoomSoundsPlayer bingoRoomSoundPlayer, IStatsViewsFactory statsViewsFactory,
            IStatsInfoProvider statsInfoProvider)
        {
            _layoutView = layoutView;
            _eventAggregator = eventAggregator;
            _bingoSession = bingoSession;
            _bingoRoomSoundPlayer = bingoRoomSoundPlayer;
            _statsViewsFactory = statsViewsFactory;
            _statsInfoProvider = statsInfoProvider;
        }

        /// <summary>
        /// Read from the session on every use, so each check reflects the merged state at that
        /// moment.
        /// </summary>
        private bool IsInfoButtonAllowed => _bingoSession.City.MergedCityInfo.IsCityMerged;

        protected override void OnInitialize()
        {
            // NullStatsView implements every member as a no-op. Registering it gives the "stats"
            // slot a view of this type before SetView in OnStart.
            _layoutView.RegisterView<IStatsView, NullStatsView>("stats");
            // The view is created once per controller lifetime, with the info button flag fixed at
            // this point. OnDispose disposes it.
            _statsView = _statsViewsFactory.CreateStatsView(IsInfoButtonAllowed);
        }

        protected override void OnDispose()
        {
            _statsView.Dispose();
        }

        protected override void OnStart()
        {
            _layoutView.SetView<IStatsView>(_statsView);

            // Reset runs before the replayed events are applied to the view, so it does not clear them.
            _statsView.Reset();

            // The four statistic events and RoundStateChanged are subscribed with replay, so the
            // cached counts fill as soon as the view is shown. The remaining events are only heard
            // from now on.
            _eventAggregator.Room.BingoRoundStatistic.PlayersCountChanged.SubscribeWithReplay(OnPlayersCountChanged);
            _eventAggregator.Room.BingoRoundStatistic.CardsCountChanged.SubscribeWithReplay(OnCardsCountChanged);
            _eventAggregator.Room.BingoRoundStatistic.BingosLeftChanged.SubscribeWithReplay(OnBingosLeftChanged);
            _eventAggregator.Room.BingoRoundStatistic.BallToStartChanged.SubscribeWithReplay(OnBallToStartChanged);
            _eventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
            _eventAggregator.Room.UserRoundStarting.Subscribe(HideInfoButton);
            _eventAggregator.Room.ModCollected.Subscribe(OnModCollected);
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _eventAggregator.Room.RoundStateChanged.SubscribeWithReplay(OnRoundStateChanged);
            _eventAggregator.Service.UserWon.Subscribe(OnUserWon);

            // The click handler is attached only when the city is merged at start, but OnStop
            // detaches it in every case.
            if (IsInfoButtonAllowed)
            {
                _statsView.ShowInfoButton();
                _statsView.InfoButtonClicked += OnMergedCityInfoButtonClicked;
            }
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.BingoRoundStatistic.PlayersCountChanged.Unsubscribe(OnPlayersCountChanged);
            _eventAggregator.Room.BingoRoundStatistic.CardsCountChanged.Unsubscribe(OnCardsCountChanged);
            _eventAggregator.Room.BingoRoundStatistic.BingosLeftChanged.Unsubscribe(OnBingosLeftChanged);
            _eventAggregator.Room.BingoRoundStatistic.BallToStartChanged.Unsubscribe(OnBallToStartChanged);
            _eventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(HideInfoButton);
            _eventAggregator.Room.ModCollected.Unsubscribe(OnModCollected);
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _eventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
            _eventAggregator.Service.UserWon.Unsubscribe(OnUserWon);
            _statsView.InfoButtonClicked -= OnMergedCityInfoButtonClicked;

            _layoutView.RemoveView<IStatsView>(_statsView);
        }

        private async void OnMergedCityInfoButtonClicked()
        {
            // The session's TimeSpan is converted to milliseconds as a float. StopToken is passed
            // so the tooltip wait is tied to this controller's stop.
            var durationInMs = (float)_bingoSession.City.MergedCityInfo.TooltipDuration.TotalMilliseconds;
            await _statsView.ShowMergedCityTooltipAsync(durationInMs, StopToken);
        }

        /// <summary>
        /// Once wins have started, counts below this trigger the pulse and a count-specific sound.
        /// For example, 14 left plays mc_sfxLastBingos14.
        /// </summary>
        public const int CriticalBingosCount = 15;

        /// <summary>
        /// Clears the chest counter and the view, then redraws from the cached counts for the
        /// current round state and brings the info button back.
        /// </summary>
        private void OnRoundSummaryCompleted()
        {
            _chestCounter = 0;
            _statsView.Reset();
            RefreshView();
            ShowInfoButton();
        }

        private void OnBallToStartChanged(int count)
        {
            _ballsToStart = count;

            RefreshView();
        }

        /// <summary>
        /// Only flags that bingos are now decreasing. The new count itself arrives through
        /// BingosLeftChanged.
        /// </summary>
        private void OnUserWon(BingoUserDataModel data)
        {
            _isBingosDecrease = true;
            RefreshView();
        }

        private void OnBingosLeftChanged(int count)
        {
            _bingosLeft = count;

            RefreshView();
        }

        private void OnCardsCountChanged(int count)
        {
            _cardsCount = count;

            RefreshView();
        }

        private void OnPlayersCountChanged(int count)
        {
            _playersCount = count;

            RefreshView();
        }

        /// <summary>
        /// Only Treasure mods collected while the round is InProgress count. Each one raises the
        /// shown multiplier by one, so a third treasure shows 3.
        /// </summary>
        private void OnModCollected(BingoCell mod)
        {
            if (_bingoSession.Round.State == BingoRoundState.InProgress && mod.Type == BingoModifiers.Treasure)
            {
                _chestCounter++;
                _statsView.SetChestMultiplayer(_chestCounter);
            }
        }

        /// <summary>
        /// The purchase amount is ignored, and every purchase reloads the chest icon.
        /// </summary>
        private async void OnCardsBuying(int amount)
        {
            await UpdateChestIconAsync();
        }

        private async Task UpdateChestIconAsync()
        {
            // The view is replaced only when the result reports IsCompleted. Otherwise the current
            // chest view stays.
            var newIconResult = await _statsViewsFactory.CreateCustomChestViewAsync(StopToken);
            if (newIconResult.IsCompleted)
            {
                _statsView.SetChestView(newIconResult.Result);
            }
        }

        private void OnRoundStateChanged(BingoRoundState state)
        {
            RefreshView();
        }

        private void ShowInfoButton()
        {
            if (IsInfoButtonAllowed)
            {
                _statsView.ShowInfoButton();
            }
        }

        private void HideInfoButton()
        {
            if (IsInfoButtonAllowed)
            {
                _statsView.HideInfoButton();
            }
        }

        /// <summary>
        /// Nothing is drawn while the user state is OpenRound. Aggregation updates players only,
        /// and Summary clears counters and the view. InProgress updates players and bingos at once.
        /// Starting updates players and then waits for the next bingos-left event before updating
        /// bingos. Any other state changes nothing.
        /// </summary>
        private void RefreshView()
        {
            if (_bingoSession.Round.UserState == BingoUserState.OpenRound)
            {
                return;
            }

            switch (_bingoSession.Round.State)
            {
                case BingoRoundState.Aggregation:
                    RefreshPlayersInfoTitleCount();
                    break;

                case BingoRoundState.Summary:
                    // _totalBingos and the cached players, cards and balls to start are kept here.
                    // Only the per-round bingo and chest values are cleared.
                    _bingosLeft = 0;
                    _chestCounter = 0;
                    _isBingosDecrease = false;
                    _statsView.Reset();
                    break;

                case BingoRoundState.InProgress:
                    RefreshPlayersInfoTitleCount();
                    RefreshBingosInfoTitle(false);
                    break;

                case BingoRoundState.Starting:
                    RefreshPlayersInfoTitleCount();
                    RefreshBingosInfoTitle(true);
                    break;
            }
        }

        private void RefreshPlayersInfoTitleCount()
        {
            // Data is shown only when both counts are positive. A zero leaves the previously shown
            // text in place.
            if (_playersCount > 0 && _cardsCount > 0)
            {
                bool isUserPlayed = _bingoSession.Round.UserState == BingoUserState.UserPlayed;
                _statsView.SetPlayersData(_playersCount, _cardsCount, isUserPlayed);
            }
        }

        /// <summary>
        /// This is async void, so RefreshView does not wait for it. With waitForBingosUpdate the
        /// method subscribes once to BingosLeftChanged and continues only after the next reported
        /// count.
        /// </summary>
        private async void RefreshBingosInfoTitle(bool waitForBingosUpdate)
        {
            if (waitForBingosUpdate)
            {
                await TaskUtils.FromEvent<int>(a => _eventAggregator.Room.BingoRoundStatistic.BingosLeftChanged.Subscribe(a),
                    a => _eventAggregator.Room.BingoRoundStatistic.BingosLeftChanged.Unsubscribe(a));
            }

            // There are three cases. If the user won, or balls to start is between 1 and the
            // city's MaxBallsToStart, the count is shown as a total and saved in _totalBingos. If
            // the user played, it is shown as bingos left and may pulse. Otherwise it is shown as
            // left without the played flag.
            if (_bingoSession.Round.UserState == BingoUserState.UserWon ||
                (_ballsToStart > 0 && _ballsToStart <= _bingoSession.City.MaxBallsToStart))
            {
                _statsView.SetBingos(_bingosLeft, false);

                _totalBingos = _bingosLeft;
            }
            else if (_bingoSession.Round.UserState == BingoUserState.UserPlayed)
            {
                bool isNearEnd = _isBingosDecrease && _bingosLeft < CriticalBingosCount;

                if (isNearEnd)
                {
                    // The sound id is built from the count, so 5 left plays mc_sfxLastBingos5. It
                    // plays on every refresh that meets the condition.
                    string soundId = $"mc_sfxLastBingos{_bingosLeft}";

                    _bingoRoomSoundPlayer.PlaySound(soundId, false, true);
                }

                _statsView.SetBingosLeft(_bingosLeft, isNearEnd, true, IsFewBingosLeft());
            }
            else
            {
                _statsView.SetBingosLeft(_bingosLeft, false, false, IsFewBingosLeft());
            }
        }

        /// <summary>
        /// Returns true when bingos left is at most the rounded-up percentage of _totalBingos, or
        /// at most the info model's fixed critical value. For example, a total of 40 with
        /// PercentsValue 25 gives ceil(10.0) = 10, so 10 or fewer left qualifies. While
        /// _totalBingos is 0, the first test holds only at 0 or below.
        /// </summary>
        private bool IsFewBingosLeft()
        {
            return _bingosLeft <= Math.Ceiling((double)_totalBingos * _statsInfoProvider.InfoModel.PercentsValue / 100d) ||
                   _bingosLeft <= _statsInfoProvider.InfoModel.CriticalBingosLeftValue;
        }
    }
}
