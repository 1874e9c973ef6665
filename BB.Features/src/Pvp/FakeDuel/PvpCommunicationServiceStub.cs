/*
 * Implements the PvP communication service with results built in memory and returned as
 * already-completed tasks; neither method reads its id, arena or token arguments. A purchase
 * always yields a matching model holding the literal strings shown, and event info always yields
 * one fixed event for the caller's user id, with a fixed profile, fixed statistics and three
 * arenas numbered 1 to 3.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core.Communication.Api;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Core.Models;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.FakeDuel
{
    class PvpCommunicationServiceStub : IPvpCommunicationService
    {
        public Task<IOperationResult<PvpArenaPurchaseModel>> PurchaseArenaAsync(
            int id,
            int arenaId,
            string userId,
            CancellationToken token)
        {
            // Task.FromResult completes at once, and AsInterfaceAsync gives the result the
            // interface type the signature needs.
            return Task.FromResult(new OperationResult<PvpArenaPurchaseModel>(
                new PvpArenaPurchaseModel(
                    new PvpMatchingModel("gameId", "jwt", "url")
                    ))).AsInterfaceAsync();
        }

        public Task<IOperationResult<PvpEventInfoModel>> GetEventInfoAsync(
            int id,
            string userId,
            CancellationToken token)
        {
            // Only userId comes from the caller; every other value is a literal.
            return Task.FromResult(new OperationResult<PvpEventInfoModel>(
                new PvpEventInfoModel(
                    "world_championship",
                    new PvpUserModel(
                        userId,
                        new PvpUserProfileModel(
                            "Nick",
                            new User.Avatar.Models.UserAvatarModel(
                                User.Avatar.Models.UserAvatarType.Stub,
                                string.Empty),
                            "de"),
                        new PvpUserStatisticModel(
                            42,
                            22,
                            3)),
                    new []
                    {
                        new PvpArenaModel(1),
                        new PvpArenaModel(2),
                        new PvpArenaModel(3)
                    }
                ))
            ).AsInterfaceAsync();
        }
    }
}
