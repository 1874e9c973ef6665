/*
 * Declares a creature content view with ready-to-daub and ready-to-move events and a synchronous
 * default state. Its awaitable state animations each take a fast-mode flag and a cancellation
 * token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views
{
    internal interface IMinionsCreatureView : IContentView
    {
        event Action ReadyToDaub;
        event Action ReadyToMove;
        
        void ShowDefaultState();
        
        Task ShowLandStateAsync(bool isFastMode, CancellationToken cancellationToken);
        
        Task ShowReleaseStateAsync(bool isFastMode, CancellationToken cancellationToken);

        Task ShowTeaseStateAsync(bool isFastMode, CancellationToken cancellationToken);
        
        Task ShowDieStateAsync(bool isFastMode, CancellationToken cancellationToken);
        
        Task ShowRewardStateAsync(bool isFastMode, CancellationToken cancellationToken);
        
        Task ShowCollectStateAsync(bool isFastMode, CancellationToken cancellationToken);
        
        /// <summary>
        /// Daub and move states also take a direction as a string.
        /// </summary>
        Task ShowDaubStateAsync(bool isFastMode, string direction, CancellationToken cancellationToken);

        /// <summary>
        /// Teleport takes an isStart flag, so its start and end are shown by separate calls.
        /// </summary>
        Task ShowTeleportStateAsync(bool isFastMode, bool isStart, CancellationToken cancellationToken);

        Task ShowMoveStateAsync(bool isFastMode, string direction, CancellationToken cancellationToken);
    }
}
