/*
 * Mutable bag of player game state: counters, last-played city ids, owned cosmetic sets, mute and
 * block lists, achievements, and per-city progress maps. The collections are created empty, so
 * readers can enumerate them without null checks unless a caller assigns null.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Authentication.Model;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.MapMilestones.Models;
using BB.Features.Models.Bonus.BingoPoints;
using BB.Features.Models.Collections;
using BB.Features.PowerUps.Models;

namespace BB.Features.Models
{
	public class GameInfoModel
	{
		public int TotalBingos;
		public long TotalStars;
		public int CardsPlayed;
		public BingoPointsInfo BingoPointsInfo;

		/// <summary>
		/// Recomputed on every read by summing all values in PowerUps, so an empty dictionary gives
		/// 0; for example, counts 3 and 5 give 8.
		/// </summary>
		public long TotalPowerUps => PowerUps.Values.Sum();

		public int LastUnlockedBingoCityId;
		public int LastPlayedBingoCityId;
		public int LastPlayedSlotsCityId;
		public DeeplinkDataModel DeeplinkDataModel;

		public HashSet<int> Frames = new();
		public HashSet<int> Daubers = new();
		public HashSet<object> Boosts = new();
		public HashSet<int> Smilies = new();
		public HashSet<string> BlockList = new();
		public HashSet<string> MuteList = new();
		public Dictionary<int, Achievement> Achievements = new();
		public Dictionary<int, int> CitiesCompleted = new();
		public HashSet<int> CityTickets = new();

		public Dictionary<PowerUpType, long> PowerUps = new();
		
		/// <summary>
		/// Stores collection progress per city
		/// </summary>
		public Dictionary<int, StarsProgressItem> StarsProgress = new();

		/// <summary>
		/// Map milestones progress per bingo city
		/// </summary>
		public Dictionary<int, MapMilestoneData> MapMilestonesData = new();

		public IList<int> WooActiveCities = new List<int>();
	}
}
