/*
 * Raw asynchronous scratch-card calls, each keyed by a challenge id: fetching data, spending on a
 * card number, sending a tutorial impression and processing a game close; ignoreFeatures defaults
 * to false.
 */
using System.Threading.Tasks;

namespace BB.Features.ScratchCards.Communication
{
    internal interface IScratchCardsApi
    {
        Task<ScratchCardsGetDataResponse> GetDataAsync(int challengeId, bool ignoreFeatures = false);
        Task<ScratchCardsSpendResponse> SpendAsync(int challengeId, int cardNumber);
        Task SendTutorialImpressionAsync(int challengeId);
        Task<ScratchCardsCloseResponse> ProcessCloseGameAsync(int challengeId);
    }
}
