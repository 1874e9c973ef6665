/*
 * Marks a card content view that has a single Play call.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Common;

internal interface ICardAnimationView : IContentView {
    void Play();
}
