/*
 * Declares a credits reward view that adds a long amount setter to the base reward view
 * animations.
 */
namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards
{
  internal interface ILightningCreditsRewardView : ILightningRewardView, BB.Assets.IContentView, ContentSystem.Scenes.IDisposableOwner, System.IDisposable
  {
    void SetAmount(long amount);
  }
}
