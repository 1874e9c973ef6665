/*
 * Raw meta challenge calls. Each takes the challenge id and returns a plain response object, with
 * no OperationResult wrapping.
 */
using System.Threading.Tasks;

namespace BB.Features.DiceMetaChallange.Infrastructure.Communication
{
    internal interface IDiceMetaApi
    {
        Task<GetDiceMetaDataResponse> GetDataAsync(int metaChallengeId);
        Task<GetThrownDiceResultResponse> GetThrownDiceResultAsync(int metaChallengeId, bool autoRoll);
    }
}
