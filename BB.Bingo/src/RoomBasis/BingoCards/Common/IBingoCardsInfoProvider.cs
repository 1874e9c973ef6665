/*
 * Module info for bingo cards: read-only feature flags, plus two settable values, the instant
 * valid daub report flag and DaubXp.
 */
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomBasis.BingoCards.Common;

internal interface IBingoCardsInfoProvider : IModuleInfoProvider {
    bool IsAutoBingo { get; }
    bool IsOnlyParticlesXpView { get; }
    bool IsLateBingoEnabled { get; }
    bool IsPowerUpsPurchaseEnabled { get; }
    bool ShouldReportValidDaubToServerInstantly { get; set; }
    int DaubXp { get; set; }
}
