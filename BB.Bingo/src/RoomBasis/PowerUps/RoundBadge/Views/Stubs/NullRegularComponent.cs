/*
 * Empty regular-cooldown component that PowerUpBadgeView holds until SetupRegularCooldownComponent
 * runs.
 */
namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views.Stubs
{
    using Components;

    internal class NullRegularComponent : IRegularPowerUpComponent
    {
        public void SetCoolingDownProgressValue(float value)
        { }

        public void ToCoolingDownState()
        { }
    }
}
