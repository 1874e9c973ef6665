/*
 * Read-only view of one tournament's state and of the player's place in it. It covers theme,
 * badge, inflow and status; the player's id, rank, status, points and threshold; the rewards for
 * the participant and won tabs; participants and the prize table; the initial tab; item value
 * points; end and last-reach times; and style configs. RefreshDataFromServerAsync takes a string
 * tournament id and reports a TournamentRefreshStatus inside an OperationResult.
 * ProcessRewardsAsync returns a reward handler.
 */
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.PlayerTournament.Models;
using BB.Features.PlayerTournament.Tabs;
using BB.Features.StyleUi.Common.Models;
using BB.Controllers;
using Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.PlayerTournament
{
	public interface ITournamentFacade
	{
		int? BadgeId { get; }

		int ThemeId { get; }

		TournamentInflowType InflowType { get; }

		string TournamentId { get; }

		TournamentStatus TournamentStatus { get; }

		int PlayerId { get; }

		int PlayerRank { get; }

		PlayerStatus PlayerStatus { get; }

		int PlayerPoints { get; }

		int PlayerThreshold { get; }

		bool IsFirstOpen { get; }

		RewardModel[] PlayerParticipantsTabRewards { get; }

		RewardModel[] PlayerWonTabRewards { get; }

		IEnumerable<PlayerModel> Participants { get; }

		IEnumerable<PrizeModel> PrizeTable { get; }

		TournamentTab InitialTab { get; }

		IDictionary<TournamentItemValueType, int> ItemValuePoints { get; }

		DateTime EndsIn { get; }

		DateTime LastTimeToReach { get; }

		bool HasLastTimeToReach { get; }

		IEnumerable<StyleConfigsModel> StyleConfigs { get; }

		int ViralReferenceId { get; }

		Task<OperationResult<TournamentRefreshStatus>> RefreshDataFromServerAsync(string tournamentId, IViewContext viewContext, CancellationToken cancellationToken);

		Task<IOperationResult<ITournamentRewardHandler>> ProcessRewardsAsync(ControllerBase controller, IViewContext viewContext = null);
	}
}
