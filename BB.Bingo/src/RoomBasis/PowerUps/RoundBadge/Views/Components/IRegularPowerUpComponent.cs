/*
 * Declares a switch into a cooldown state and a setter for its float progress.
 */
namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views.Components {
    public interface IRegularPowerUpComponent {
        void SetCoolingDownProgressValue(float value);

        void ToCoolingDownState();
    }
}
