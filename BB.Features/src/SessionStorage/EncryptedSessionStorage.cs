/*
 * Keeps sessions as JSON strings in an encrypted string store, under paths built from the
 * session-type name and an app id. Save, TryLoad and Remove catch and log every exception instead
 * of throwing, so callers learn of a failure only through a null result from TryLoad.
 */
using BB.Features.Storage;
using Browser.Ng;
using Newtonsoft.Json;
using System;
using XLog;

namespace BB.Features.SessionStorage
{
    internal sealed class EncryptedSessionStorage<TSession> : ISessionStorage<TSession>
        where TSession : class, ISession
    {
        private const string Encrypted = "_enc";
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(EncryptedSessionStorage<TSession>));

        private readonly IEncryptedStringStorage _encryptedStorage;
        private readonly string _sessionType;

        public EncryptedSessionStorage(IEncryptedStringStorage encryptedStorage, string sessionType)
        {
            _encryptedStorage = encryptedStorage;
            _sessionType = sessionType;
        }

        public void Save(TSession session)
        {
            try
            {
                // The path comes from the session's PathKey, so TryLoad finds this entry again
                // only when given an appId equal to that key.
                var path = GetPath(session.PathKey);
                var sessionString = JsonConvert.SerializeObject(session);
                _encryptedStorage.Set(path, sessionString);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to save a session", ex);
            }
        }

        public TSession TryLoad(string appId)
        {
            try
            {
                var path = GetPath(appId);

                var sessionString = _encryptedStorage.Get(path);
                // A missing entry returns null without logging, the same result as a failed read
                // or parse.
                if (sessionString == null)
                {
                    return null;
                }

                return JsonConvert.DeserializeObject<TSession>(sessionString);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to load a session", ex);
                return null;
            }
        }

        public void Remove(string appId)
        {
            try
            {
                var path = GetPath(appId);
                _encryptedStorage.Remove(path);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to remove a session", ex);
            }
        }

        private string GetPath(string appId)
        {
            // For example, type name "user" and app id "42" give the path "user_42".
            return _sessionType + "_" + appId;
        }
    }
}
