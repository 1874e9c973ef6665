/*
 * Declares three setup calls, one each for the regular cooldown, zero cooldown and auto-release
 * components.
 */
namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views {
    internal interface IPowerUpBadgeComponentSetup {
        void SetupRegularCooldownComponent();

        void SetupZeroCooldownComponent();

        void SetupAutoReleaseComponent();
    }
}
