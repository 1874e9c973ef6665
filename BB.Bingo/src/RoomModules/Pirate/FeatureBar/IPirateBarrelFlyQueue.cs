/*
 * Takes completed-barrel models through Add. It lets a caller await the fly-out of one card's
 * barrel, given its progress view, a frame pulse and a cancellation token.
 */
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Bingo.RoomModules.Pirate.FeatureBar.Views;
using Monosyne;
using System.Threading;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.FeatureBar {
    internal interface IPirateBarrelFlyQueue {
        void Add(PirateCompletedBarrelsModel model);

        Task WaitForFlyOutAsync(
            PirateCardCompletedBarrelModel barrelModel,
            IPirateBarrelCardProgressView barrelView,
            IFramePulse framePulse,
            CancellationToken cancellationToken
        );
    }
}
