/*
 * Copies the store client version from a check-updates response into the shared GameSession. When
 * the response carries no version, the session keeps its existing value.
 */
using BB.Features.Communication;
using BB.Features.Communication.User.Model;

namespace BB.Features.AppVersion
{
    internal class VersionInStoreUpdateResponseProcessor : ICheckUpdatesResponseProcessor
    {
        public VersionInStoreUpdateResponseProcessor( GameSession gameSession )
        {
            _gameSession = gameSession;
        }

        public void Process( CheckUpdatesResponse response )
        {
            // A null client_store_version means none was sent, and AppVersionInStore keeps its
            // previous value.
            if ( response.client_store_version.HasValue )
            {
                _gameSession.AppVersionInStore = response.client_store_version.Value;
            }
        }

        private readonly GameSession _gameSession;
    }
}
