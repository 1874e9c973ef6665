namespace BB.Bingo.RoomBasis.BingoCards.Common;

/// <summary>
/// Who caused a cell press: the player, a power-up, a feature or an automatic rule.
/// </summary>
public enum CellPressInitiator {
    Player,
    WildDaubPowerUp,
    AutoDaubFeature,
    AutoSelectBallFeature,
    CatchToCollect,
    Grace,
    FreeSpace,
    DaubAndFill,
    DaubByColor,
    Minions,
    Default,
    // DaubAndFillDaubStrategy reads a plain press under this name.
    Normal = Default,
    // Names of the player's own press: HiddenItemsDaubStrategy (Manual), WildDaubPowerUpController
    // (CellClick) and MergeDaubStrategy, whose comment calls its None press the manual one.
    Manual = Player,
    CellClick = Player,
    None = Player,
    // MinionsDaubStrategy's name of the manual press (so its comment calls it).
    NONE = Player,
    // DaubByColorDaubStrategy's name of the manual press (it reverts an invalid one).
    Core = Player,
    // DynamicPatternDaubStrategy's name of the player's own press (its invalid daub is shown, then undone).
    UserClick = Player
}
