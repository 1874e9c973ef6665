/*
 * Declares an XP view whose Play and PlayParticles return interval actions for the caller to run.
 * Play takes a double XP flag and an XP cost.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomBasis.BingoCards.Card.XpApplier;

internal interface IXpView : IContentView {
    string ResourceTag { get; }
    AbstractIntervalAction Play(bool isDoubleXp, int xpCost);
    AbstractIntervalAction PlayParticles();
}
