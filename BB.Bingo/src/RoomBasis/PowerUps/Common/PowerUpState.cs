namespace BB.Bingo.RoomBasis.PowerUps.Common;

/// <summary>
/// Power-up button states; ClickToBuy and PurchaseDisabled are the states used for buying.
/// </summary>
public enum PowerUpState {
    Idle,
    Charging,
    Ready,
    InProgress,
    CoolingDown,
    ClickToBuy,
    PurchaseDisabled,
    // The name DoubleXpPopupPowerUpController reads for a charger that is charged (Ready).
    Charged = Ready
}
