/*
 * Declares a regular reward view that wraps another content view, set through SetRewardView.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards
{
  internal interface ILightningRegularRewardView : ILightningRewardView, IContentView, ContentSystem.Scenes.IDisposableOwner, System.IDisposable
  {
    void SetRewardView(IContentView view);
  }
}
