/*
 * Playback timer control with Pause and Resume, plus PauseModal, which returns an IDisposable
 * handle that the caller owns.
 */
using System;

namespace BB.Features.Pvp.Duel.Modules.Tutorial
{
    internal interface IPvpPlaybackTimer
    {
        void Pause();
        void Resume();
        IDisposable PauseModal();
    }
}
