/*
 * Declares a header sound component with a single call that plays the progress sound.
 */
namespace BB.Features.Chef.Popup.Main.Headers.Common
{
    internal interface IChefHeaderSoundsComponent
    {
        void PlayProgressSound();
    }
}
