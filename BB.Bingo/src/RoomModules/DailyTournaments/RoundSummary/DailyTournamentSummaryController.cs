/*
 * Shows the tournament scores for the finished round on the purchase-cards view, then completes
 * when the player presses continue. On start it switches the view to the tournament tab. The score
 * type comes from the tournament whose id equals the current city's id, or is coins when no entry
 * matches. On stop it restores the select-cards tab. If no rounds are left in the current session
 * when continuing, it first opens the tournament result. When that result is cancelled or is the
 * default result, it raises a room-completed event carrying the cancelled result.
 */
using System.Linq;
using BB.Bingo.City.Common.Results;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Controllers;
using BB.Features.DailyTournaments;
using BB.Features.DailyTournaments.Api;
using BB.Features.Models.Rewards;
using Monosyne;

namespace BB.Bingo.RoomModules.DailyTournaments.RoundSummary
{
    internal class DailyTournamentSummaryController : ControllerWithResultBase<Unit>
    {
		private const RewardType DefaultTournamentRewardType = RewardType.Coins;

		private readonly IBingoSession _bingoSession;
		private readonly ITournamentCounter _tournamentCounter;
		private readonly IOpenTournamentResultCommand _openTournamentResultCommand;
		private readonly IPurchaseCardsView _purchaseCardsView;
		private readonly TournamentsModel _roundModel;

		public DailyTournamentSummaryController(Parameters parameters, IBingoSession bingoSession, ITournamentCounter tournamentCounter, IOpenTournamentResultCommand openTournamentResultCommand, IBingoRoomLayoutView bingoRoomLayoutView)
		{
			_bingoSession = bingoSession;
			_tournamentCounter = tournamentCounter;
			_openTournamentResultCommand = openTournamentResultCommand;
			// The view is looked up once, at construction, from the room layout that the module
			// registration resolves by name.
			_purchaseCardsView = bingoRoomLayoutView.GetView<IPurchaseCardsView>();
			_roundModel = parameters.RoundModel;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
        {
        }

        protected override void OnStart()
		{
			RewardType tournamentScoreType = GetTournamentScoreType(_roundModel.Metadata);
			_purchaseCardsView.ShowTournamentTab(tournamentScoreType, _roundModel.Scores);
			_purchaseCardsView.SetHeaderText("Round Results");
			// The handler is attached here and detached in OnStop, so clicks count only while the
			// controller is started.
			_purchaseCardsView.ContinueClicked += OnContinueClicked;
		}

        protected override void OnStop()
		{
			_purchaseCardsView.ContinueClicked -= OnContinueClicked;
			_purchaseCardsView.ShowSelectCardsTab();
		}

        protected override void OnDispose()
        {
        }

		private async void OnContinueClicked()
		{
			// The result screen is shown only when exactly zero rounds remain; any other count
			// skips straight to Complete.
			if (_tournamentCounter.GetRoundsAvailableInCurrentSession() == 0)
			{
				var result = await _openTournamentResultCommand.ExecuteAsync(this, ViewContext);
				// For a cancelled dialog or a default result, the bubbling event ends the room;
				// any other result just lets the controller complete.
				if (result.IsCancelled || result.Result == TournamentControllerResult.Default)
				{
					DispatchBubblingEvent(new BingoRoomCompletedEvent(BingoGameCancelledResult.Default));
				}
			}

			// Complete is reached on each path, after the result dialog when one is shown, so the
			// module controller awaiting this controller resumes.
			Complete(Unit.Nothing);
		}

		private RewardType GetTournamentScoreType(TournamentDto[] metaData)
		{
			// Example: with city id 7 and no metadata entry whose id is 7, the null from
			// FirstOrDefault falls through to coins.
			var cityTournamentData = metaData.FirstOrDefault(t => t.id == _bingoSession.City.Id);
			return cityTournamentData?.scoreType ?? DefaultTournamentRewardType;
		}

        public class Parameters
        {
            public readonly TournamentsModel RoundModel;
            
            public Parameters(TournamentsModel roundModel)
            {
                RoundModel = roundModel;
            }
        }
    }
}
