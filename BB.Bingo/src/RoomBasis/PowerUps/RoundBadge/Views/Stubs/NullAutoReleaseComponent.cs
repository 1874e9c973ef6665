namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views.Stubs
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using Components;

    internal class NullAutoReleaseComponent : IAutoReleasePowerUpComponent
    {
        /// <summary>
        /// Nothing in this class raises it, so handlers attached by the round controller are never
        /// called.
        /// </summary>
        public event Action SwitcherStateChanged;

        public bool IsSwitcherTurnedOn => false;
        public bool IsSwitcherEnabled => false;

        public void HighlightPowerUp()
        { }

        public void SetupSwitcher(bool isTurnedOn, bool isUserInteractionEnabled)
        { }

        public Task ShowSwitcherAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public Task ShowTooltipAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public Task ShowPowerupExplosionAnimationAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public void EnableSwitcher()
        { }

        public void DisableSwitcher()
        { }

        public void SetupTooltip(int durationMs)
        { }
    }
}
