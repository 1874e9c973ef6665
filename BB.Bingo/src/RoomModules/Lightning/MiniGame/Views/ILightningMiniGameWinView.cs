/*
 * Declares the mini-game win view, which places reward views by index with or without a
 * description, sets a credits amount, shows the win with or without credits and raises
 * ReadyToHideTotalPanel.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
  public interface ILightningMiniGameWinView : IContentView, IDisposableOwner, IDisposable
  {
    event Action ReadyToHideTotalPanel;

    Task ShowWinAsync(bool withCredits, int rewardIndex);

    void SetRewardView(IContentView rewardView, int rewardIndex);

    void SetRewardView(IContentView rewardView, int rewardIndex, string description);

    void SetCreditsWinAmount(long amount);
  }
}
