/*
 * Exposes XToGoPlaceholder, the container node a card provides for its XToGo notification.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Nodes;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.BingoCards.Card
{
    public interface IXToGoNotificationCardView
    {
        ContainerNode XToGoPlaceholder { get; }
    }
}
