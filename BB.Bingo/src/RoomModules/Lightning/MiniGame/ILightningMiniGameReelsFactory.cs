/*
 * Declares the factory that builds the mini-game reels for a mini-game view from its model and a
 * spin config. It returns the IOperationResult interface, where the other Lightning factories
 * return the OperationResult type.
 */
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.MiniGame
{
  internal interface ILightningMiniGameReelsFactory
  {
    Task<IOperationResult<LightningMiniGameReels>> CreateReelsAsync(
      ILightningMiniGameView miniGameView,
      LightningMiniGameModel miniGameModel,
      LightningSpinConfig spinConfig,
      CancellationToken token);
  }
}
