/*
 * Holds one shared static array, SilentMods, listing a fixed set of BingoModifiers values, with no
 * other members or logic.
 */
using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Common
{
	public static class CardConstants
	{
		/// <summary>
		/// Being readonly only stops the field from being reassigned; the array itself stays
		/// writable, and since every caller reads this one instance, writing an element would
		/// change the list for all of them. Testing whether a modifier belongs to the list means a
		/// linear scan, for example with Array.IndexOf or Contains, over its fifty-one entries.
		/// </summary>
		public static readonly BingoModifiers[] SilentMods =
		{
			BingoModifiers.FreeSpace,
			BingoModifiers.MatchTwoDaubsFirst,
			BingoModifiers.MatchTwoDaubsSecond,
			BingoModifiers.DaubToCollect,
			BingoModifiers.DaubOMeter,
			BingoModifiers.LightsOnNormal,
			BingoModifiers.LightsOnSuper,
			BingoModifiers.Trivia,
			BingoModifiers.SecretKey,
			BingoModifiers.Dice,
			BingoModifiers.HeartsOrSpades,
			BingoModifiers.Gacha,
			BingoModifiers.MetaChallengeNormal,
			BingoModifiers.MetaChallengeBig,
			BingoModifiers.MetaChallengeSuper,
			BingoModifiers.Hammer,
			BingoModifiers.HammerSuper,
			BingoModifiers.GemsCards,
			BingoModifiers.TournamentsTrackerFirst,
			BingoModifiers.TournamentsTrackerSecond,
			BingoModifiers.TournamentsTrackerThird,
			BingoModifiers.Doors,
			BingoModifiers.PyramidClassic,
			BingoModifiers.PyramidSuper,
			BingoModifiers.PyramidMega,
			BingoModifiers.PyramidLegendary,
			BingoModifiers.DiceNormal,
			BingoModifiers.DiceBig,
			BingoModifiers.DiceSuper,
			BingoModifiers.DiceMega,
			BingoModifiers.ColoringNormal,
			BingoModifiers.ColoringBig,
			BingoModifiers.ColoringSuper,
			BingoModifiers.ColoringMega,
			BingoModifiers.MetaChallengeMega,
			BingoModifiers.BlastNormal,
			BingoModifiers.BlastBig,
			BingoModifiers.BlastSuper,
			BingoModifiers.BlastMega,
			BingoModifiers.PickPackNormal,
			BingoModifiers.PickPackBig,
			BingoModifiers.PickPackSuper,
			BingoModifiers.PickPackMega,
			BingoModifiers.HiddenObjectsNormal,
			BingoModifiers.HiddenObjectsBig,
			BingoModifiers.HiddenObjectsSuper,
			BingoModifiers.HiddenObjectsMega,
			BingoModifiers.PickCrabNormal,
			BingoModifiers.PickCrabBig,
			BingoModifiers.PickCrabSuper,
			BingoModifiers.PickCrabMega
		};
	}
}
