/*
 * Opponent card layout. It combines the awaitable show with root-node setup and exposes three
 * container nodes: the card, card animations and powerup animations.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Layout
{
    using BB.Features.Pvp.Duel.Layout;

    using Monosyne.Scene.V3;

    internal interface IPvpOpponentCardComponent : IPvpCardComponent, IPvpDuelComponent
    {
        ContainerNode CardPlaceholder { get; }

        ContainerNode CardAnimationsPlaceholder { get; }

        ContainerNode PowerupAnimationsPlaceholder { get; }
    }
}
