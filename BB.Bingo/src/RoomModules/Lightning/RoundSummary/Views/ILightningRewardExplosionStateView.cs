/*
 * Declares the reward explosion state view, whose only member is an awaitable show.
 */
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.RoundSummary.Views
{
  internal interface ILightningRewardExplosionStateView : BB.Assets.IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
  {
    Task ShowAsync();
  }
}
