namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views.Components {
    using System;
    using System.Threading.Tasks;

    using BB.Features.PowerUps.Views;

    /// <summary>
    /// Badge parts shared by every power-up variant; the To...State methods switch the badge
    /// between its visual states.
    /// </summary>
    public interface IPowerUpComponent {
        /// <summary>
        /// Raised on a badge click whether the badge shows a power-up or the buy-coins icon.
        /// </summary>
        event Action PowerUpClicked;

        /// <summary>
        /// Charging progress value for the badge's progress display.
        /// </summary>
        void SetChargingProgressValue(float value);

        /// <summary>
        /// Replaces the power-up icon so the badge leads to buying coins.
        /// </summary>
        void SetBuyCoinsIcon();

        void SetPowerUpDefaultIcon();

        void SetPowerUpIcon(IPowerUpIconView powerUpIconView);

        void ToIdleState();

        void ToChargingState();

        void ToSuperChargedState();

        void ToReadyState();

        void Reset();

        /// <summary>
        /// Blocks badge clicks while keeping the current visual state.
        /// </summary>
        void DisableButton();

        void EnableButton();

        void ToDesaturatedColor();

        void ToNormalColor();

        void ToClickToBuyTextState();

        void ToNoPowerUpsTextState();

        /// <summary>
        /// Awaitable, so the caller can report the impression or sequence effects after the
        /// indicator appears.
        /// </summary>
        Task ShowReadyIndicatorAsync();

        void HideReadyIndicator();

        /// <summary>
        /// Sets the amount of sections which regular power must split to. E.g. if the regular Doppler has charing period of 1 Hour and we setting need 6 to split period to 10-min sectors
        /// </summary>
        /// <param name="count">regular Doppler has charing period of 1 Hour and we setting need 6 to split period to 10-min sectors</param>
        void SetSectorsCount(int count);

        /// <summary>
        /// For example your regular Doppler has charing period of 1 Hour and currently 35 minutes passed.So you need to split charging period to 6 (10-Min sectors) and show 3 separators, leaving one active sector to be filled.Then you need to call this method with 3 and 0 twice.
        /// </summary>
        /// <param name="sectorsCount">split charging period to 6 (10-Min sectors)</param>
        /// <param name="separatorNumber">Leaving one active sector to be filled.Then you need to call this method with 3 and 0 twice.</param>
        void ShowSectorSeparator(int sectorsCount, int separatorNumber);

        /// <summary>
        /// Removes every separator shown by ShowSectorSeparator, for example before the sector
        /// count changes.
        /// </summary>
        void ResetSeparators();
    }
}
