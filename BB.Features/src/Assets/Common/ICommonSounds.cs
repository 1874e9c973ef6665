/*
 * Plays shared UI sounds for buttons, cash, tabs, daub color changes, scrolling, toggles,
 * checkboxes and collection purchases.
 */
namespace BB.Features.Assets.Common
{
    public interface ICommonSounds
    {
        void PlayButtonSound();

        void PlayCashSound();

        void PlayTabClickSound();

        void PlayDaubColorChangeSound();

        void PlayScrollSound();

        void PlayToggleClickSound();

        void PlayCheckBoxSound();

        void PlayBuyCollectionSound();

        /// <summary>
        /// Takes the checkbox state, unlike the parameterless PlayCheckBoxSound.
        /// </summary>
        void HandleCheckboxSound(bool @checked);
    }
}
