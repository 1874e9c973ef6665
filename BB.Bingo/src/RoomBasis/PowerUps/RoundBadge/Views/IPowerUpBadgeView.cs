/*
 * Declares a content view that owns disposables and exposes four components: the shared power-up
 * component, plus the regular cooldown, zero cooldown and auto-release parts.
 */
namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views {
    using BB.Assets;
    using BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views.Components;

    using ContentSystem.Scenes;

    public interface IPowerUpBadgeView : IContentView, IDisposableOwner {
        IPowerUpComponent PowerUpComponent { get; }

        IRegularPowerUpComponent RegularPowerUpComponent { get; }

        IZeroCooldownPowerUpComponent ZeroCooldownComponent { get; }

        IAutoReleasePowerUpComponent AutoReleaseComponent { get; }
    }
}
