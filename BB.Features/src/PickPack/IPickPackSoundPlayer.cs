/*
 * Music playback extended with bar-increase and fast-forward sound effects.
 */
using BB.Features.Infra.Coordinators;

namespace BB.Features.PickPack
{
    internal interface IPickPackSoundPlayer : IMusicPlayback
    {
        void PlayBarIncreaseSound();

        void PlayFastForwardSound();
    }
}
