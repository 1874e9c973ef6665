/*
 * Turns tournament DTOs from the server into models. Create picks the tournament whose id matches
 * the configured daily tournament city id and converts it, building rankings and users through
 * ConvertUser; CreateUserModels maps a bare user array the same way. Missing parts become empty
 * models or arrays, though Create returns null when no tournament matches.
 */
using System;
using System.Linq;
using BB.Features.DailyTournaments.Api;
using BB.Features.Models.Rewards;
using BB.Features.Settings;
using BB.MonosyneExt;
using BB.Utils;
using Core.Utils;

namespace BB.Features.DailyTournaments.Models
{
	public class TournamentModelFactory
	{
		/// <summary>
		/// Added to every converted end date, so a tournament ending at 12:00 is modeled as ending
		/// at 12:01.
		/// </summary>
		private static readonly TimeSpan AddToActiveEndDate = TimeSpan.FromMinutes(1);

		private readonly IGameSettings _gameSettings;

		public TournamentModelFactory(IGameSettings gameSettings)
		{
			_gameSettings = gameSettings;
		}

		public TournamentModel Create(RoundUpdatesResponse response)
		{
			var tournaments = response?.tournaments;
			if (tournaments != null)
			{
				foreach (var tournamentDto in tournaments)
				{
					// Returns the first match; later tournaments with the same id are ignored.
					if (_gameSettings.DailyTournamentCityId == tournamentDto.id)
					{
						return Convert(tournamentDto);
					}
				}
			}

			// A null response, a null list or no matching id all give null.
			return null;
		}

		public TournamentUserModel[] CreateUserModels(TournamentUserDto[] users)
		{
			if (users != null)
			{
				return users.Select(ConvertUser).ToArray(users.Length);
			}
			else
			{
				return new TournamentUserModel[0];
			}
		}

		private static TournamentModel Convert(TournamentDto dto)
		{
			// HasReward is true only when rewards exist and have not been collected yet.
			return new TournamentModel
			{
				RoundsPlayed = dto.roundsPlayed,
				Id = dto.id,
				Name = dto.name,
				ActiveInstanceId = dto.activeInstanceId,
				PreviousInstanceId = dto.previousInstanceId,
				EndDate = dto.endDate.ToDateTime() + AddToActiveEndDate,
				ScoreType = dto.scoreType,
				HasReward = dto.hasRewards && !dto.collectedRewards,
				IsClosed = dto.isClosed,
				Rankings = ConvertRankings(dto.rankings),
				Interval = dto.interval
			};
		}

		private static TournamentRankingModel ConvertRankings(RankingDto dto)
		{
			var model = new TournamentRankingModel();
			// Global and its Users array are set on every branch, so callers can read Global.Users
			// without null checks.
			if (dto != null)
			{
				// A missing user block or entry still yields an empty user model through
				// ConvertUser.
				model.CurrentTournament = ConvertUser(dto.user?.current);
				model.PreviousTournament = ConvertUser(dto.user?.previous);
				if (dto.global != null)
				{
					model.Global = new TournamentRankingGlobalModel
					{
						Count = dto.global.count,
						FriendsCount = dto.global.friends,
						Users = dto.global.data != null ? dto.global.data.Select(ConvertUser).ToArray(dto.global.data.Length) : new TournamentUserModel[0]
					};
				}
				else
				{
					model.Global = new TournamentRankingGlobalModel
					{
						Users = new TournamentUserModel[0]
					};	
				}
			}
			else
			{
				model.CurrentTournament = new TournamentUserModel();
				model.PreviousTournament = new TournamentUserModel();
				model.Global = new TournamentRankingGlobalModel
				{
					Users = new TournamentUserModel[0]
				};
			}

			return model;
		}

		private static TournamentUserModel ConvertUser(TournamentUserDto dto)
		{
			var model = new TournamentUserModel();
			if (dto != null)
			{
				model.AvatarFrameId = dto.avatarFrameId;
				// An empty or missing flag falls back to "default".
				model.Flag = string.IsNullOrEmpty(dto.flag) ? "default" : dto.flag;
				model.Rank = dto.rank;
				model.Score = dto.score;
				model.UserId = dto.userId;
				model.UserName = GetName(dto);
				model.Rewards = dto.rewards != null ? GetRewards(dto.rewards) : Array<RewardModel>.Empty;
				model.Avatar = User.Avatar.UserAvatarConverter.ToModel(dto.avatar);
				// Win stays 0 with type Undefined unless a Tournament-event Coins or Credits
				// reward is found below.
				model.Win = 0L;
				model.WinType = RewardType.Undefined;
				// Among Tournament-event rewards, a Credits entry is taken and ends the scan,
				// while a Coins entry holds only until a later one replaces it; both [Coins 500,
				// Credits 20] and [Credits 20, Coins 500] give Win 20 of type Credits.
				if (dto.rewards != null)
				{
					foreach (var reward in dto.rewards)
					{
						if (RewardEvent.Tournament == reward.event_id)
						{
							if (RewardType.Coins == reward.type_id)
							{
								model.Win = reward.amount;
								model.WinType = reward.type_id;
							}
							else if (RewardType.Credits == reward.type_id)
							{
								model.Win = reward.amount;
								model.WinType = reward.type_id;
								break;
							}
						}
					}
				}
			}
			else
			{
				model.Rewards = Array<RewardModel>.Empty;
			}

			return model;
		}

		private static string GetName(TournamentUserDto dto)
		{
			var userName = dto.userName;
			if (string.IsNullOrEmpty(userName))
			{
				// Guest names use the last three characters of the user id: "12345" gives
				// "Guest_345", and an id shorter than three, such as "ab", is kept whole as
				// "Guest_ab".
				int length = dto.userId.Length - 3;
				length = length > 0 ? length : 0;
				userName = "Guest_" + dto.userId.Substring(length);
			}

			return userName;
		}

		private static BB.Features.Models.Rewards.RewardModel[] GetRewards(BB.Features.Communication.Rewards.Dto.RewardDto[] rewardsDto)
		{
			var rewards = new BB.Features.Models.Rewards.RewardModel[rewardsDto.Length];
			for (int i = 0; i < rewardsDto.Length; i++)
			{
				rewards[i] = BB.Features.Rewards.Converters.RewardDataConverter.ToModel(rewardsDto[i]);
			}

			return rewards;
		}
    }
}
