/*
 * Declares one synchronous call that plays a power-up explosion animation.
 */
namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views.Components {
    public interface IZeroCooldownPowerUpComponent {
        void ShowPowerupExplosionAnimation();
    }
}
