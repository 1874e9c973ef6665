/*
 * Declares the view laid over a card. It holds a generator component and awaitable per-creature
 * actions addressed by creature id, each taking a fast-mode flag and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views
{
    internal interface IMinionsOverCardView : IContentView
    {
        IMinionsGeneratorComponent GeneratorComponent { get; }
        
        /// <summary>
        /// Release takes the creature view to place, its id, a square index and a duration in
        /// milliseconds.
        /// </summary>
        Task ShowCreatureReleaseAsync(IMinionsCreatureView view, int creatureId, int squareIndex, int durationMs, bool isFastMode, CancellationToken cancellationToken);
        
        Task ShowDieActionAsync(int creatureId, bool isFastMode, CancellationToken cancellationToken);
        
        Task ShowTeaseActionAsync(int creatureId, bool isFastMode, CancellationToken cancellationToken);

        Task ShowRewardActionAsync(int creatureId, bool isFastMode, CancellationToken cancellationToken);

        Task ShowCollectActionAsync(int creatureId, bool isFastMode, CancellationToken cancellationToken);
        
        /// <summary>
        /// Move gives the target square index and its own duration in milliseconds.
        /// </summary>
        Task ShowMoveActionAsync(int creatureId, int toSquareIndex, int moveDurationMs, 
            bool isFastMode, CancellationToken cancellationToken);
        
        /// <summary>
        /// Daub gets a daub effect view and the card cell rather than a square index.
        /// </summary>
        Task ShowDaubActionAsync(IMinionsDaubEffectView daubEffectView, int creatureId, ICardCell cell, 
            bool isFastMode, CancellationToken cancellationToken);
        
        /// <summary>
        /// Teleport passes a new creature view along with the target square index.
        /// </summary>
        Task ShowTeleportActionAsync(IMinionsCreatureView newCreatureView, int creatureId, 
            int toSquareIndex, bool isFastMode, CancellationToken cancellationToken);
    }
}
