/*
 * Disposable bingo sound player. It plays credit sounds by mode, a board-item win sound, and
 * celebration sounds chosen by place, winner and full-length flag, and reports the id of the last
 * celebration sound.
 */
using System;
using BB.Bingo.Common.Sounds;

namespace BB.Bingo.RoomModules.YouCanWin.Common;

internal interface IYouCanWinSoundPlayer : IBingoSoundPlayer, IDisposable
{
    void PlayCreditsSound(int mode);
    void PlayBoardItemWinSound();
    void PlayBingoCelebrationSound(int place, bool isCurrentPlayerWon, bool isFullSound);

    string GetLastBingoCelebrationSoundId();
}
