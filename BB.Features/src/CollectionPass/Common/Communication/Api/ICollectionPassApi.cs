/*
 * Declares the collection pass server calls: fetching pass data for a collection item id, and
 * reporting that the tutorial was shown.
 */
using System.Threading.Tasks;
using BB.Features.CollectionPass.Common.Communication.Dto;

namespace BB.Features.CollectionPass.Common.Communication.Api
{
    public interface ICollectionPassApi
    {
        Task<CollectionPassDataResponseDto> ProcessGetCollectionPassResponseAsync(int collectionItemId);

        Task ProcessTutorialShownStatusAsync();
    }
}
