/*
 * Turns DTOs into icon items and tournament models, and builds reward models for a run id and
 * theme. Icon items come from active contest runs or finished tournaments, and models come from
 * tournament data or a run board. Rewards cover becoming a participant, modifier rounds (built
 * from item counts and item values) and bingo rounds (built from the current and previous score).
 */
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.PlayerTournament.Models;
using BB.Features.StyleUi.Common.Models;
using System.Collections.Generic;

namespace BB.Features.PlayerTournament.Icon
{
	public interface IPlayerTournamentConverter
    {
		PlayerTournamentIconItemDto ConvertToActive(ContestRunDto contestRunDto);

		PlayerTournamentIconItemDto ConvertToFinished(FinishPlayerTournamentDto dto);

		PlayerTournamentModel ToPlayerTournamentModel(PlayerTournamentDto dto);

		PlayerTournamentModel ToPlayerTournamentModel(GetContestRunBoardDto dto);

		RewardModel ToBecameParticipantTournamentReward(string runId, int themeId, TournamentInflowType inflowType, StyleConfigsModel[] styleConfigs);

		IReadOnlyList<RewardModel> ToModifierRoundRewards(string runId, int themeId, StyleConfigsModel[] styleConfigs, IDictionary<PlayerTournamentItemType, int> tournamentItems,
			IReadOnlyList<PlayerTournamentItemModel> tournamentItemValues);

		RewardModel ToBingoRoundReward(string runId, int themeId, int score, int prevScore, StyleConfigsModel[] styleConfigs);
	}
}
