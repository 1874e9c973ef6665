/*
 * Exposes four container nodes that serve as placeholders for the card, the bingo button, card
 * animations and square animations.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
	internal interface IPvpCardPlaceholdersComponent
	{
		ContainerNode CardPlaceholder { get; }
		ContainerNode BingoButtonPlaceholder { get; }
		ContainerNode CardAnimationsPlaceholder { get; }
		ContainerNode SquaresAnimationsPlaceholder { get; }
	}
}
