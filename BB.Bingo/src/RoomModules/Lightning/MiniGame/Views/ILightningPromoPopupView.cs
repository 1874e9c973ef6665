/*
 * Declares the mini-game promo popup, a cancellable view returning Unit, whose timer is set from
 * an end time.
 */
using BB.Assets;
using BB.Controllers;
using System;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
  internal interface ILightningPromoPopupView : IContentViewWithResult<Monosyne.Unit>, IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable, ICancallable
  {
    void SetTimerTime(DateTime endTime);
  }
}
