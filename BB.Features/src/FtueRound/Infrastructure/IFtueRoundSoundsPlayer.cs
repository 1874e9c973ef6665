/*
 * Plays tutorial round sounds keyed by ball number, bingo place or bingos left. The music fade
 * takes a frame pulse and returns an IDisposable.
 */
using System;
using Monosyne;

namespace BB.Features.FtueRound.Infrastructure {
    public interface IFtueRoundSoundsPlayer {
        void PlayBingoBallSound(int ballNumber);
        void PlayWinBingoSound(int bingoPlace);
        void PlayBingosLeftSound(int bingosLeft);
        void PlayUpdateXpProgressSound();
        IDisposable FadeRoomBackMusicModal(IFramePulse framePulse);
    }
}
