/*
 * Lazy in-memory cache over session storage: the first read of Session loads from storage once,
 * writes save through, and Remove clears both. The private InternalSession setter marks the cache
 * filled, so a null load or a Remove stops further storage reads until the object is recreated.
 */
using System;
using Browser.Ng;

namespace OneConnect.Session
{
    internal class CachedSession
    {
        private readonly TimeSpan _gap;
        private readonly ISessionStorage<OneSession> _storage;
        private readonly string _storageId;
        private bool _isCached;
        private OneSession _session;

        public CachedSession(ISessionStorage<OneSession> storage, string storageId, TimeSpan gap)
        {
            _storage = storage;
            _storageId = storageId;
            _gap = gap;
        }

        public OneSession Session
        {
            get
            {
                if (!_isCached)
                {
                    InternalSession = _storage.TryLoad(_storageId);
                }

                return InternalSession;
            }
            set
            {
                InternalSession = value;
                _storage.Save(InternalSession);
            }
        }

        private OneSession InternalSession
        {
            get { return _session; }
            set
            {
                _isCached = true;
                _session = value;
            }
        }

        public void Remove()
        {
            InternalSession = null;
            _storage.Remove(_storageId);
        }

        public bool IsExpired()
        {
            // Expired once now passes ExpirationTime minus the gap: with a 60-second gap, a
            // session ending in 10 minutes counts as expired after 9. Reads the cache only, and is
            // false with no session.
            return InternalSession != null && InternalSession.ExpirationTime - _gap < DateTime.Now;
        }
    }
}
