/*
 * Layout stub for the "power_up" slot; every component property returns null, unlike the no-op
 * components PowerUpBadgeView starts with.
 */
namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views.Stubs
{
    using Bingo.Common.Views;
    using Components;

    public class NullPowerUpBadgeView : NullContentViewBase, IPowerUpBadgeView
    {
        public IPowerUpComponent PowerUpComponent => null;
        public IRegularPowerUpComponent RegularPowerUpComponent => null;
        public IZeroCooldownPowerUpComponent ZeroCooldownComponent => null;
        public IAutoReleasePowerUpComponent AutoReleaseComponent => null;
    }
}
