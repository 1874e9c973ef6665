/*
 * Event payload that bundles one completed barrel's model with the completed-barrels model it came
 * in, its card progress view and bingo card, plus a deferred action. All fields are readonly and
 * set in the constructor.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Bingo.RoomModules.Pirate.FeatureBar.Views;
using BB.Controllers;

namespace BB.Bingo.RoomModules.Pirate.FeatureBar
{
  internal class PirateBarrelReachedFeatureBarEvent : IEvent
  {
    public readonly PirateCardCompletedBarrelModel BarrelModel;
    public readonly PirateCompletedBarrelsModel BarrelsModel;
    public readonly IPirateBarrelCardProgressView BarrelView;
    public readonly IBingoCard BingoCard;
    /// <summary>
    /// Kept as a Func&lt;Task&gt;, so the receiver chooses when to start it and can await its task.
    /// </summary>
    public readonly Func<Task> CreateNextBarrelAction;

    public PirateBarrelReachedFeatureBarEvent(PirateCardCompletedBarrelModel barrelModel, PirateCompletedBarrelsModel barrelsModel, IPirateBarrelCardProgressView barrelView, IBingoCard bingoCard, Func<Task> createNextBarrelAction)
    {
      BarrelModel = barrelModel;
      BarrelsModel = barrelsModel;
      BarrelView = barrelView;
      BingoCard = bingoCard;
      CreateNextBarrelAction = createNextBarrelAction;
    }
  }
}
