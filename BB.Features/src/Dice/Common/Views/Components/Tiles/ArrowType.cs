/*
 * Names the two arrow directions on a tile: forward and backward.
 */
namespace BB.Features.Dice.Common.Views.Components.Tiles
{
	public enum ArrowType
	{
		MoveForward,
		MoveBackward
	}
}
