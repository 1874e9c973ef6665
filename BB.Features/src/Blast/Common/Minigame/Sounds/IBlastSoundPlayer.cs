/*
 * Music playback for Blast that also plays a win sound chosen by the pick outcome type.
 */
using BB.Features.Blast.Common.Models;
using BB.Features.Infra.Coordinators;

namespace BB.Features.Blast.Common.Minigame.Sounds
{
    internal interface IBlastSoundPlayer: IMusicPlayback
    {
        void PlayWinSound(BlastPickOutcomeType winType);
    }
}
