/*
 * Declares the Lightning form of the mod fly animation view, which adds an event for when rewards
 * are ready to fly.
 */
using BB.Bingo.Room.Common.Mods.ModViews;
using System;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
  internal interface ILightningModFlyAnimView : IModFlyAnimView, BB.Assets.IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
  {
    event Action ReadyToFlyRewards;
  }
}
