/*
 * Lists twelve meta event kinds, valued zero to eleven in declared order.
 */
namespace BB.Features.Facelift.UserInterface.Featured.Models
{
	public enum MetaEventTypes
	{
		MetaChallenge,
		PlayerTournament,
		ScratchCards,
		Blast,
		Dice,
		Coloring,
		Craft,
		HiddenObjects,
		PickPack,
		Market,
		PickCrab,
		Pvp
	}
}
