/*
 * End-of-round calls that disconnect from a round, given the city id, sfsId, game id and purchase
 * id. They also process a round by its id, with a flag for the disconnection flow.
 */
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Features.Communication.EndRound.Model;

namespace BB.Features.Communication.EndRound
{
    public interface IEndRoundApi
    {
        Task<UniformResponse<DisconnectResponse>> DisconnectAsync(int cityId, int sfsId, string gameId, string roundPurchaseId);
        Task<UniformResponse<ProcessRoundResponse>> ProcessRoundAsync(string roundId, bool disconnectionFlow);
    }
}
