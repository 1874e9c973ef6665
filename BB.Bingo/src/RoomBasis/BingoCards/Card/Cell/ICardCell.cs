/*
 * Declares one cell of a bingo card: its number, its index and card, its daub flags and the mods
 * attached to it. Presses arrive through Clicked with their initiator or are forced through
 * ForcePress. Mods are applied, collected and revoked through async methods that take a
 * cancellation token, and collections are reported through ModCollected. Cells are disposable.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Common;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Cell;

public interface ICardCell : IDisposable {
    event Action<ICardCell, CellPressInitiator> Clicked;
    event Action<CellModModel> ModCollected;
    event Action<ICardCell, CardCellTextStyle> TextStyleChanged;
    ICardCellView View { get; }
    IList<CellModModel> Mods { get; }
    int Number { get; }
    int Index { get; set; }
    int CardId { get; }
    string RoundId { get; }
    bool IsOccurred { get; set; }
    bool IsGraceOccurred { get; set; }
    bool IsValidDaubed { get; }
    bool IsLazyValidDaubed { get; }
    bool IsActive { get; }
    bool IsDaubed { get; }
    bool IsWaitingForUndaub { get; set; }
    /// <summary>
    /// Nullable, so it may hold no initiator.
    /// </summary>
    CellPressInitiator? PressInitiator { get; }
    bool IsHidden { get; }

    void Activate();
    void Deactivate();
    void StopAllAnimations();
    CellModModel[] ActiveMods();
    /// <summary>
    /// Takes any number of modifier types through params.
    /// </summary>
    bool WithActiveMode(params BingoModifiers[] types);
    bool WithCollectedMode(params BingoModifiers[] type);
    void ForcePress(CellPressInitiator initiator);
    /// <summary>
    /// applyDaub defaults to true, so SetDaubState(x) and SetDaubState(x, true) are the same call.
    /// </summary>
    void SetDaubState(bool active, bool applyDaub = true);
    void ApplyXp();
    Task ApplyModAsync(CellModModel mod, bool animated, CancellationToken token);
    /// <summary>
    /// Animated, cancellable form of CollectActiveMods.
    /// </summary>
    Task CollectActiveModsAnimatedAsync(CancellationToken token);
    void CollectActiveMods();
    Task RevokeModAsync(CellModModel mod, bool animated, CancellationToken token);
}
