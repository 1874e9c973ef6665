/*
 * Declares the mini-game character, which plays win, greeting and guitar states and raises events
 * when showing a jackpot and switching the spin counter start.
 */
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
  public interface ILightningCharacterComponent
  {
    event Action StartShowJackpot;

    event Action StartSwitchSpinCounter;

    Task ShowSmallWinAsync();

    void ShowWinJackpot();

    void ShowGreeting();

    void ShowPlayingGuitar();

    void ShowFastPlayingGuitar();
  }
}
