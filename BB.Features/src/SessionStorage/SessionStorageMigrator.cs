/*
 * Moves every session found as a file in a directory from one storage to another, using each file
 * name as the session key.
 */
using System.IO;
using BB.Features.Storage.Migration;
using Browser.Ng;
using Core.Storage;

namespace BB.Features.SessionStorage
{
    internal sealed class SessionStorageMigrator<TSession> : IStorageMigrator
        where TSession : class, ISession
    {
        private readonly IDirectory _sourceDirectory;
        private readonly ISessionStorage<TSession> _sourceStorage;
        private readonly ISessionStorage<TSession> _targetStorage;

        public SessionStorageMigrator(IDirectory sourceDirectory, ISessionStorage<TSession> sourceStorage, ISessionStorage<TSession> targetStorage)
        {
            _sourceDirectory = sourceDirectory;
            _sourceStorage = sourceStorage;
            _targetStorage = targetStorage;
        }

        public void Migrate()
        {
            // With no directory there is nothing to migrate, and no storage is touched.
            if (_sourceDirectory.Exists == false)
            {
                return;
            }
            
            foreach (IFile file in _sourceDirectory.GetFiles("*"))
            {
                string key = Path.GetFileName(file.Path);
                
                // A null result means the entry could not be loaded, and it is skipped.
                TSession session = _sourceStorage.TryLoad(key);
                
                if (session != null)
                {
                    _targetStorage.Save(session);
                }
                
                // Removed whether or not it loaded, so an entry that fails to load is dropped
                // rather than tried again on the next run.
                _sourceStorage.Remove(key);
            }
        }
    }
}
