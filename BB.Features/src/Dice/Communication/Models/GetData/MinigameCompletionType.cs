/*
 * Names the three completion types: multiboard, adventure, and snakes and ladders.
 */
namespace BB.Features.Dice.Communication.Models.GetData
{
	public enum MinigameCompletionType
	{
		Multiboard,
		Adventure,
		SnakesAndLadders
	}
}
