using System;
using System.Collections.Generic;

namespace Panditron_System.BusinessLogic
{
    /// <summary>
    /// Issues, looks up and removes processor keys for sessions.
    /// </summary>
    /// <remarks>All public methods are safe to use from multiple threads.</remarks>
    internal class WindowManager
    {
        #region Public Methods ---------------------------------------------------------

        /// <summary>
        /// Creates a new processor key with a unique identifier for the given session and registers it.
        /// </summary>
        /// <param name="refSessionId">The session identifier the key belongs to.</param>
        /// <returns>The created key.</returns>
        public ProcessorKey CreateKey(string refSessionId)
        {
            // Creation and registration happen under the same lock, so no reader can see a key
            // that was returned but is not yet registered.
            lock (keyLock)
            {
                ProcessorKey processorKey = new ProcessorKey(Guid.NewGuid().ToString(), refSessionId);
                // The indexer overwrites rather than throws, so a repeated GUID would replace the
                // older entry instead of failing.
                keys[processorKey.Key] = processorKey;
                return processorKey;
            }
        }

        /// <summary>
        /// Gets the registered processor key with the given key value.
        /// </summary>
        /// <param name="key">The key value to look up.</param>
        /// <returns>The registered key, or null if none is found.</returns>
        public ProcessorKey GetKey(string key)
        {
            // The lock is needed even for reads because Dictionary is not safe for a read running
            // alongside a write.
            lock (keyLock)
            {
                ProcessorKey processorKey;
                // A null key makes TryGetValue throw ArgumentNullException, even under the lock.
                return keys.TryGetValue(key, out processorKey) ? processorKey : null;
            }
        }

        /// <summary>
        /// Removes the registered processor key with the given key value.
        /// </summary>
        /// <param name="key">The key value to remove.</param>
        public void RemoveKey(string key)
        {
            lock (keyLock)
            {
                // Removing a key that is not registered is a no-op; a null key throws
                // ArgumentNullException.
                keys.Remove(key);
            }
        }

        #endregion

        #region Private Fields ---------------------------------------------------------

        /// <summary>
        /// This private object guards every access to the keys dictionary, so no outside code can
        /// take the same lock.
        /// </summary>
        private readonly object keyLock = new object();
        private readonly Dictionary<string, ProcessorKey> keys = new Dictionary<string, ProcessorKey>();

        #endregion

        #region Constructor and Initalizer ---------------------------------------------

        /// <summary>
        /// Initializes a new instance of the WindowManager class.
        /// </summary>
        public WindowManager()
        {
        }

        #endregion ---------------------------------------------------------------------
    }
}
