/*
 * Declares the power-up bar effect view, whose only member is an awaitable show.
 */
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.Powerup.Views
{
  internal interface ILightningPowerUpBarEffectView : BB.Assets.IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
  {
    Task ShowAsync();
  }
}
