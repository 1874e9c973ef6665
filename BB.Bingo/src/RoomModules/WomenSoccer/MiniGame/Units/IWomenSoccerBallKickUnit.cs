/*
 * Covers the player's kick: an appearing animation, aiming that yields a selection result, waiting
 * for the ball to be ready, and hitting it toward a target node with a rebound target.
 * GetBallFlyDurationMs turns an aim progress into the millisecond duration that HitBallAsync
 * takes. AimAsync measures its rate in cycles per second, whereas the cycle processor uses cycles
 * per minute.
 */
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units
{
    internal interface IWomenSoccerBallKickUnit
    {
        void SetKicksCount(int count);

        Task PlayAppearingAnimationAsync(bool showTooltip, CancellationToken token);
        Task<WomenSoccerAimSelectionResultModel> AimAsync(float cyclesPerSecond, CancellationToken token);
        Task HitBallAsync(AbstractNode targetNode, int flyDurationMs, AbstractNode reboundTarget, CancellationToken token);
        int GetBallFlyDurationMs(float aimProgress);
        Task WaitForBallReadyForKickAsync(CancellationToken token);
        void ApplyBoostState(bool isBoostActive);
    }
}
