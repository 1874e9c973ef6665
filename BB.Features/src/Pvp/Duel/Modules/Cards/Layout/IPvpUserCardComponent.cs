/*
 * User card layout. It has the opponent card's placeholders plus two more, for the bingo button
 * and for square animations, giving five container nodes along with show and setup.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Layout
{
    using BB.Features.Pvp.Duel.Layout;

    using Monosyne.Scene.V3;

    internal interface IPvpUserCardComponent : IPvpCardComponent, IPvpDuelComponent
    {
        ContainerNode CardPlaceholder { get; }

        ContainerNode BingoButtonPlaceholder { get; }

        ContainerNode CardAnimationsPlaceholder { get; }

        ContainerNode SquaresAnimationsPlaceholder { get; }

        ContainerNode PowerupAnimationsPlaceholder { get; }
    }
}
