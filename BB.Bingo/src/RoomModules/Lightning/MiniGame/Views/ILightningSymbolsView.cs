/*
 * Declares the Lightning slot symbols view, an ISymbolsView that takes a static reward view and an
 * animated reward view together in one call.
 */
using BB.Assets;
using BB.Bingo.Room.Modules.Features.Slots.Views;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards;
using System;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
  internal interface ILightningSymbolsView : ISymbolsView, IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
  {
    void SetRewardViews(ILightningRewardView staticView, ILightningRewardView animView);
  }
}
