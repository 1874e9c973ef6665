/*
 * Lists the four fly directions that the card symbol view's fly calls take. Start is the default
 * value, 0.
 */
namespace BB.Bingo.RoomModules.CommunalSymbol.RoundFeatureBar
{
	enum CommunalSymbolFlyDirection
	{
		Start,
		Left,
		Right,
		Vertical
	}
}
