/*
 * Names the tile types. Regular is the zero default value.
 */
namespace BB.Features.Dice.Communication.Models.GetData
{
	public enum TileType
	{
		Regular,
		Wide
	}
}
