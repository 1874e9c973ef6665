/*
 * Declares a disposable power-up charger that exposes the current power-up, its state and whether
 * one is available. It raises StateChanged with two PowerUpState values, takes power-ups as raw
 * integers, charges asynchronously, and can release, reset or mark the power-up as in progress.
 */
namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge {
    using System;
    using System.Threading.Tasks;

    using BB.Bingo.RoomBasis.PowerUps.Common;
    using BB.Features.PowerUps.Models;

    internal interface IPowerUpCharger : IDisposable {
        event Action<PowerUpState, PowerUpState> StateChanged;

        bool IsPowerUpAvailable { get; }

        PowerUpType CurrentPowerUp { get; }

        PowerUpState State { get; }

        void SetPowerUps(int[] powerUpsInts);

        void ActivateSuperCharger();

        Task ChargeAsync();

        void ReleasePowerUp();

        void Reset();

        void SetInProgress();
    }
}
