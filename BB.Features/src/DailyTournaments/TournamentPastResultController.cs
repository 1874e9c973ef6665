/*
 * Shows the past tournament rankings popup and fills it page by page from the rankings API.
 * OnInitialize creates the popup and a countdown driven by its frame pulse. OnStart builds a
 * network execution strategy that shows connection-lost or rankings-error popups, starts the
 * countdown on the cached tournament's end date, and keeps the popup shown until it closes. The
 * popup requests pages through RequestData, and opening the friends tab first passes through
 * CanOpenFriendsTabAsync. The controller also completes by itself when a page request fails or
 * when the countdown finds the tournament closed while processing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.Bsn;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.DailyTournaments.Api;
using BB.Features.DailyTournaments.Models;
using BB.Features.DailyTournaments.Views;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.SocialNetwork;
using BB.Features.User.Avatar;
using BB.Features.Utils;
using BB.SocialNetwork;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Features.DailyTournaments
{
    /// <summary>
    /// Every exit path completes with Unit.Nothing.
    /// </summary>
    public class TournamentPastResultController : ControllerWithResultBase<Unit>
    {
        private readonly IUiFactory _uiFactory;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly ITournamentService _tournamentService;
        private readonly ITournamentStateProvider _tournamentStateProvider;
        private readonly ITournamentsApi _tournamentsApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly TournamentModelFactory _tournamentModelFactory;
        private readonly GameSession _gameSession;
        private readonly ICheckSocialNetworkPermissionCommand _checkSocialNetworkPermissionCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly AuthenticatedSession _authenticatedSession;

        private Countdown _countdown;
        private ITournamentPastResultPopup _popup;
        /// <summary>
        /// Built once in OnStart and reused for every page request.
        /// </summary>
        private IExecutionStrategy<RankingsResponse> _executionStrategy;
        /// <summary>
        /// Snapshot of the last successful tournament taken in OnStart; page totals, score type and
        /// the player's own row all come from it, not from the rankings response.
        /// </summary>
        private TournamentModel _tournament;

        public TournamentPastResultController(
            IUiFactory uiFactory,
            IUserAvatarViewModelFactory avatarViewModelFactory,
            ITournamentService tournamentService,
            ITournamentStateProvider tournamentStateProvider,
            ITournamentsApi tournamentsApi,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            TournamentModelFactory tournamentModelFactory,
            GameSession gameSession,
            ICheckSocialNetworkPermissionCommand checkSocialNetworkPermissionCommand,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IShowPopupCommand showPopupCommand,
            ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            AuthenticatedSession authenticatedSession)
        {
            _uiFactory = uiFactory;
            _avatarViewModelFactory = avatarViewModelFactory;
            _tournamentService = tournamentService;
            _tournamentStateProvider = tournamentStateProvider;
            _tournamentsApi = tournamentsApi;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _tournamentModelFactory = tournamentModelFactory;
            _gameSession = gameSession;
            _checkSocialNetworkPermissionCommand = checkSocialNetworkPermissionCommand;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _showPopupCommand = showPopupCommand;
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _authenticatedSession = authenticatedSession;
           
        }

        protected override void OnInitialize()
        {
            // Popup and countdown are made here rather than in OnStart, so OnDispose can dispose
            // both without null checks.
            _popup = _uiFactory.Create<ITournamentPastResultPopup>(true);
            _countdown = new Countdown(_popup.FramePulse);
            
            // With social interaction off, the tabs are hidden and the popup stays on the Global
            // filter it is initialized with.
            if (!_bingoSocialNetworkSettings.IsSocialInteractionFeatureActive)
            {
                _popup.HideTabs();
            }
        }

        protected override async void OnStart()
        {
            // Requests run through this strategy show a connection-lost popup when offline and a
            // rankings error popup for recoverable exceptions, both bound to this controller's
            // view context and stop token.
            _executionStrategy = _networkExecutionStrategyBuilderFactory.Invoke()
                                                                        .ShowConnectionLostPopupIfNoInternet(ViewContext, StopToken)
                                                                        .ShowErrorPopupIfRecoverableException(Errors.TournamentsRankingsRequestError, ViewContext, StopToken)
                                                                        .Build<RankingsResponse>();

            _tournament = _tournamentService.GetLastSuccessfulTournament().Tournament;
            _countdown.Updated += CountdownOnUpdated;
            _countdown.Start(_tournament.EndDate);

            // Subscribed only after the strategy and tournament are set, because OnRequestData
            // uses both.
            _popup.RequestData += OnRequestData;
            _popup.Initialize(_avatarViewModelFactory.Create(), _tournament.ScoreType, RankingFilter.Global);
            _popup.SetCanOpenFriendsTabValidator(CanOpenFriendsTabAsync);
            await ViewContext.ShowAsync<Unit>(_popup, StopToken, ShowingBehaviors.DefaultNoTapOutside);

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            // Only unsubscribes here; disposing the popup and countdown is left to OnDispose.
            _countdown.Updated -= CountdownOnUpdated;
            _popup.RequestData -= OnRequestData;
        }

        protected override void OnDispose()
        {
            _popup.Dispose();
            _countdown.Dispose();
        }

        /// <summary>
        /// Serves one page: start is the offset and limit the page size, both passed unchanged to
        /// the API together with the chosen filter.
        /// </summary>
        private async void OnRequestData(int start, int limit, RankingFilter filter)
        {
            // The loading indicator stays up for the whole request and is removed when the using
            // block ends, on failure as well.
            using (_popup.ShowLoading())
            {
                var recol = await _executionStrategy.ExecuteAsync(() => _tournamentsApi.RankingsAsync(_tournament.Id, filter, start, limit), StopToken);

                if (recol.IsCompleted)
                {
                    // The player's own row comes from the cached tournament's PreviousTournament
                    // ranking, not from the fetched page.
                    _popup.SetMe(_tournament.Rankings.PreviousTournament);
                }

                if (recol.IsCompleted)
                {
                    TournamentUserModel[] tournamentUserModels = _tournamentModelFactory.CreateUserModels(recol.Result.data);
                    // Index is the position within this page, not the overall rank: for start 20
                    // and limit 10, the rows get indices 0 to 9.
                    TournamentUserViewModel[] tournamentUserViewModels = tournamentUserModels.Select((m, i) => ToViewModel(m, i, _tournament.ScoreType))
                                                                                             .ToArray(tournamentUserModels.Length);

                    // The paging total comes from the cached global ranking: FriendsCount for the
                    // Friends filter, Count for any other filter.
                    int totalCount = filter == RankingFilter.Friends
                                         ? _tournament.Rankings.Global.FriendsCount
                                         : _tournament.Rankings.Global.Count;

                    _popup.SetData(tournamentUserViewModels, totalCount);
                }
                else
                {
                    // A failed request closes the whole controller rather than leaving an empty
                    // page.
                    Complete(Unit.Nothing);
                }
            }
        }

        /// <summary>
        /// The handler is removed before awaiting the message popup, so later ticks cannot show the
        /// message again or complete twice.
        /// </summary>
        private async void CountdownOnUpdated(TimeSpan timeSpan)
        {
            var entryState = _tournamentStateProvider.GetEntryState(_tournament);

            if (entryState == EntryState.ClosedWhileProcessing)
            {
                _countdown.Updated -= CountdownOnUpdated;
                await _showPopupCommand.CreateAndShowPopupAsync<ITournamentErrorPopup, Unit>(this, popup => popup.AsRoundStartingSoon());
                Complete(Unit.Nothing);
            }
        }

        /// <summary>
        /// Decides in order: an active relations feature allows the friends tab outright; a session
        /// that supports friends needs the friends permission, and a denial also triggers the
        /// NoFriendsPermission feature; any other session triggers the social-login feature with
        /// SyncFacebook and is refused.
        /// </summary>
        private async Task<bool> CanOpenFriendsTabAsync()
        {
            if (_bingoSocialNetworkSettings.IsRelationsFeatureActive)
            {
                return true;
            }

            if (_authenticatedSession.SupportsFriends)
            {
                var canOpen = await _checkSocialNetworkPermissionCommand.CheckAsync(SocialNetworkPermission.Friends);

                if (!canOpen)
                {
                    await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.NoFriendsPermission, this);
                }

                return canOpen;
            }

            await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(this, PredefinedTriggeringParams.SyncFacebook, LoginSource.TournamentPastResult);
            return false;
        }

        private TournamentUserViewModel ToViewModel(TournamentUserModel model, int index, BB.Features.Models.Rewards.RewardType scoreType)
        {
            // IsMe is true only for the row whose user id equals the current profile's user id.
            var vm = new TournamentUserViewModel(model)
                    {
                        Index = index,
                        UserAvatar = _avatarViewModelFactory.Create(model.Avatar, model.AvatarFrameId),
                        IsMe = model.UserId == _gameSession.UserProfile.UserId,
                        ScoreType = scoreType
                    };

            return vm;
        }
    }
}
