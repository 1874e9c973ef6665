namespace BB.Features.FeaturedDocks.Models
{
	/// <summary>
	/// Featured item types; ordinals are implicit, so inserting shifts later values.
	/// </summary>
	public enum ItemType
	{
		Album,
		Chef,
		City,
		MetaChallenge,
		PlayerTournament,
		ScratchCards,
		Blast,
		Dice,
		Coloring,
		HiddenObjects,
		PickPack,
		Craft,
		Market,
		PickCrab,
		Pvp,
		// Read by the gradual unlock lockers (CollapsedFeaturedDocksItemsLocker, SpecialEventsItemLocker).
		SeasonalRoom,
		SpecialEvents,
		// The dice meta challenge's points counter that BB.Bingo's DiceMeta BFF widget keeps.
		MetaChallengeDice
	}
}
