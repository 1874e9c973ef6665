/*
 * Empty zero-cooldown component that PowerUpBadgeView holds until SetupZeroCooldownComponent runs.
 */
namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views.Stubs
{
    using Components;

    internal class NullZeroCooldownComponent : IZeroCooldownPowerUpComponent
    {
        public void ShowPowerupExplosionAnimation()
        { }
    }
}
