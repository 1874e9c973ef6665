/*
 * Empties the cache directory through CleanSafe, then raises CacheCleaned so subscribers can react
 * after the files are gone.
 */
using System;
using BB.Logging;
using BB.Utils;
using Core.Storage;
using XLog;

namespace BB.Features.Storage.Cache
{
    public sealed class CacheCleaner : ICacheCleaner, ICacheCleanedEventDispatcher
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CacheCleaner), LogCategory.Core);
        
        private readonly IDirectory _cacheDirectory;
        
        /// <summary>
        /// The event starts with an empty handler, so CleanCache can raise it even when nobody has
        /// subscribed.
        /// </summary>
        public event Action CacheCleaned = () => {};
        
        public CacheCleaner(IDirectory cacheDirectory)
        {
            _cacheDirectory = cacheDirectory;
        }

        public void CleanCache()
        {
            Log.Info("Cleaning cache...");

            _cacheDirectory.CleanSafe();

            Log.Info("Cache cleaned");
            CacheCleaned();
        }
    }
}
