/*
 * Receives the server's collection pass data and passes the first CollectionPassDto it finds to
 * the storage, which builds the pass items. Any further DTOs in the enumeration are ignored, and
 * an empty enumeration changes nothing.
 */
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using System.Linq;

namespace BB.Features.CollectionPass.Common
{
    public class CollectionPassDataProvider : IRequestCollector<CollectionPassDto>
    {
        private readonly ICollectionPassDataStorage _collectionPassDataStorage;

        public CollectionPassDataProvider(ICollectionPassDataStorage collectionPassDataStorage)
        {
            _collectionPassDataStorage = collectionPassDataStorage;
        }

        public void Collect(IDataEnumerator<CollectionPassDto> enumerator)
        {
            // FirstOrDefault returns null for an empty enumeration, which the check below skips.
            var collectionPassItemDto = enumerator.Enumerate().FirstOrDefault();

            if (collectionPassItemDto != null)
            {
                _collectionPassDataStorage.Collect(collectionPassItemDto);
            }
        }
    }
}
