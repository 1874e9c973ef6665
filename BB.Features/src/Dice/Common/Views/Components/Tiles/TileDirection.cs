namespace BB.Features.Dice.Common.Views.Components.Tiles
{
	/// <summary>
	/// Undefined has the value 0, so a field that was never assigned reads as Undefined.
	/// </summary>
	public enum TileDirection
	{
		Undefined = 0,
		Left = 1,
		Right = 2,
		// A tile that turns neither way leads straight on.
		Forward = Undefined,
	}
}
