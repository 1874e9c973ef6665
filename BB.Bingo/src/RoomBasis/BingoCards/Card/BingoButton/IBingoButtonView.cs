/*
 * Declares the bingo button view. Clicks arrive through Clicked, tagged with their initiator, and
 * ForceClick lets code raise one. The To...State methods switch its visual state apart from the
 * hidden and enabled flags.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;

public interface IBingoButtonView : IContentView {
    event Action<BingoButtonClickInitiator> Clicked;
    bool Enabled { get; }
    void SetButtonHidden(bool hidden);
    void SetButtonEnabled(bool enabled);
    void ForceClick(BingoButtonClickInitiator initiator);
    void ToBlinkState();
    void ToDisableState();
    void ToEnableState();
    void ToRegularState();
}
