/*
 * Requests an exchange for an item id, a feature id and a feature uid.
 */
using System.Threading.Tasks;

namespace BB.Features.Joker.Communication
{
    interface IJokerApi
    {
        Task<JokerExchangeResponseDto> ExchangeAsync(int itemId, int featureId, int featureUid);
    }
}
