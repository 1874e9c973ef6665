/*
 * Global ranking block with the count and friends numbers and the ranked user entries that
 * TournamentModelFactory maps into TournamentRankingGlobalModel.
 */
using BB.Features.Models.Rewards;
using BB.Features.Communication.Converters;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.User.Avatar.Dtos;
using Newtonsoft.Json;
using BB.Utils;

namespace BB.Features.DailyTournaments.Api
{
	public class RankingGlobalDto
	{
		public int count;
		public int friends;
		public TournamentUserDto[] data;
    }
}
