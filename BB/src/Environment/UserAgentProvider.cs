/*
 * Base class that gets the user agent once, on the main thread, and then serves it. Subclasses
 * supply GetUserAgentInternalAsync. InitializeAsync must finish before UserAgent is read. If
 * fetching fails, the concrete class's type name is used instead. SetUserAgent can replace the
 * value at any time.
 */
using System;
using System.Threading.Tasks;
using Monosyne.Platform;
using Monosyne.Threading;
using XLog;

namespace BB.Environment
{
    public abstract class UserAgentProvider : IUserAgentProvider, IUserAgentModificator
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(UserAgentProvider));
        private readonly IPlatform _platform;
        
        private bool _initialized;
        private string _userAgent;

        protected UserAgentProvider(IPlatform platform)
        {
            _platform = platform;
        }
        
        public string UserAgent
        {
            get
            {
                // Reading before InitializeAsync has finished throws; after any attempt, even a
                // failed one, a value is returned.
                if (!_initialized)
                {
                    throw new InvalidOperationException($"{nameof(UserAgentProvider)} must be initialized first");
                }
                
                return _userAgent;
            }
        }

        public async Task InitializeAsync()
        {
            IThreadEnvironment threadEnvironment = _platform.MainThreadEnvironment;
            // Runs the subclass's fetch on the main thread's scheduler.
            var factory = new TaskFactory(threadEnvironment.TaskScheduler);

            try
            {
                // Unwrap makes the await wait for the fetched string, not only for the start of
                // the fetch.
                _userAgent = await factory.StartNew(GetUserAgentInternalAsync).Unwrap();
                Log.Trace("User agent is '" + _userAgent + "'");
            }
            catch (Exception ex)
            {
                Log.Warn($"Failed to get user agent, defaulting to '{GetType().Name}'", ex);

                // Fallback value: the runtime type name, for example the subclass's own name.
                _userAgent = GetType().Name;
            }
            finally
            {
                // Set in finally, so the provider counts as initialized after both success and
                // fallback.
                _initialized = true;
            }
        }
        
        /// <summary>
        /// Replaces the value without changing the initialized flag, so UserAgent still throws
        /// until InitializeAsync has run.
        /// </summary>
        public void SetUserAgent(string userAgent)
        {
            _userAgent = userAgent;
        }
        
        protected abstract Task<string> GetUserAgentInternalAsync();
    }
}
