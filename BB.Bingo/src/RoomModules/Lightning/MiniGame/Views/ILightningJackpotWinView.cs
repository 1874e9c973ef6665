/*
 * Declares the jackpot win view, which takes new and old amounts as longs, switches between promo
 * and regular states and returns its show animation as an interval action.
 */
using BB.Assets;
using Monosyne.Actions.Interval;
using System;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
  internal interface ILightningJackpotWinView : IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
  {
    AbstractIntervalAction GetShowAction();

    void SetAmount(long amount);

    void SetOldAmount(long amount);

    void SetPromoState();

    void SetRegularState();
  }
}
