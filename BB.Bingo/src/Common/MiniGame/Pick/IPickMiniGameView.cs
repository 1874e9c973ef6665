/*
 * Mini-game view that also exposes an array of selectable items.
 */
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.MiniGame.Common;

namespace BB.Bingo.Common.MiniGame.Pick
{
	internal interface IPickMiniGameView : IBingoMiniGameView
	{
		ItemSelection[] SelectionItems { get; }
	}
}
