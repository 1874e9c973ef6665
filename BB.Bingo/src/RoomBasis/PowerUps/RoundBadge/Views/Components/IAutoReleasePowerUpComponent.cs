namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views.Components {
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Auto-release variant of the badge; the switcher decides whether a charged power-up is
    /// released without a click.
    /// </summary>
    public interface IAutoReleasePowerUpComponent {
        /// <summary>
        /// Occurs when the switcher changed its state.
        /// </summary>
        event Action SwitcherStateChanged;

        /// <summary>
        /// Gets a value indicating whether the switcher is turned on.
        /// </summary>
        bool IsSwitcherTurnedOn { get; }

        /// <summary>
        /// Gets a value indicating whether the switcher is enabled.
        /// </summary>
        bool IsSwitcherEnabled { get; }

        /// <summary>
        /// Shows the switcher which implies highlight of the button and the corresponding movement of the knob element.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>Switcher movement action task.</returns>
        Task ShowSwitcherAsync(CancellationToken token);

        /// <summary>
        /// Asynchronously shows the tooltip below the button with information about possible actions (press the button to...).
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>Task with no convenient result of the "show tooltip" action completion.</returns>
        Task ShowTooltipAsync(CancellationToken token);

        /// <summary>
        /// Shows powerup "explosion" animation.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>"Highlight" action task.</returns>
        Task ShowPowerupExplosionAnimationAsync(CancellationToken token);

        /// <summary>
        /// Highlights the power up with pink glowing circle animation.
        /// </summary>
        void HighlightPowerUp();

        /// <summary>
        /// Setups the switcher to the specified state according to the turn on flag and the user interaction flag.
        /// </summary>
        /// <param name="isTurnedOn">if set to <c>true</c> the switcher will be turned on.</param>
        /// <param name="isUserInteractionEnabled">if set to <c>true</c> the switcher will be enabled.</param>
        void SetupSwitcher(bool isTurnedOn, bool isUserInteractionEnabled);

        /// <summary>
        /// Setups the tooltip so it will hide after the specified duration.
        /// </summary>
        /// <param name="durationMs">The duration ms.</param>
        void SetupTooltip(int durationMs);

        /// <summary>
        /// Turns switcher interaction on or off without changing whether it is turned on.
        /// </summary>
        void EnableSwitcher();

        void DisableSwitcher();
    }
}
