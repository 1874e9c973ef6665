using System;

namespace Panditron_System.BusinessLogic
{
    #region Obj to Manage Thread Activity ------------------------------------------

    /// <summary>
    /// Represents a key issued by the <see cref="WindowManager"/> for a session.
    /// </summary>
    /// <remarks>ProcessorKey is read-only once created.</remarks>
    internal class ProcessorKey
    {
        #region Public Fields and Props ------------------------------------------

        /// <summary>
        /// Gets the unique key.
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// Gets the identifier of the session the key belongs to.
        /// </summary>
        public string ReferenceIdSession { get; }

        #endregion
        #region Constructor and Initalizer ---------------------------------------

        /// <summary>
        /// Initializes a new instance of the ProcessorKey class with the specified key and session identifier.
        /// </summary>
        /// <param name="key">The unique key associated with the processor session. Cannot be null.</param>
        /// <param name="refSessionId">The session identifier referencing the current processor session. Cannot be null.</param>
        /// <exception cref="ArgumentNullException">Thrown if key or refSessionId is null.</exception>
        public ProcessorKey(string key, string refSessionId)
        {
            // Null is rejected here so that every issued key and session id can be used as a
            // dictionary key and compared without null checks.
            Key = key ?? throw new ArgumentNullException(nameof(key));
            // An empty string passes this check; only null is refused.
            ReferenceIdSession = refSessionId ?? throw new ArgumentNullException(nameof(refSessionId));

        }
        #endregion Constructor and Initalizer
    }

    #endregion ---------------------------------------------------------------------
}
