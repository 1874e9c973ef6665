namespace BB.Bingo.RoomBasis.PowerUps.Common.Communication.Analytics {
    using BB.Features.PowerUps.Models;

    /// <summary>
    /// Provides analytics functionality for power-ups.
    /// </summary>
    internal interface IPowerUpsAnalytics {
        /// <summary>
        /// Sends the ready indicator impression with the specified power-up and indication count.
        /// </summary>
        /// <param name="powerup">The power-up.</param>
        /// <param name="indicationCount">The indication count.</param>
        void SendReadyIndicatorImpression(PowerUpType powerup, int indicationCount);

        /// <summary>
        /// Sends the event on the auto release switcher change with the specified switcher state and changes count.
        /// </summary>
        /// <param name="isSwitcherTurnedOn">if set to <c>true</c> [is switcher turned on].</param>
        /// <param name="changesCount">The changes count.</param>
        void SendAutoReleaseSwitcherChanged(bool isSwitcherTurnedOn, int changesCount);
    }
}
