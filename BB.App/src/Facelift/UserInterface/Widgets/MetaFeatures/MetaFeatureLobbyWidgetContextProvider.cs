/*
 * Keeps one shared context per widget identifier and creates it lazily on the first Get, so every
 * caller using an equal identifier reaches the same object. Reset drops the entry, and the next
 * Get builds a fresh context.
 */
using System.Collections.Generic;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures
{
    internal class MetaFeatureLobbyWidgetContextProvider : IMetaFeatureLobbyWidgetContextProvider
    {
        /// <summary>
        /// The lookup depends on the identifier's value-based Equals and GetHashCode, so
        /// identifiers built from different model instances with the same values share an entry.
        /// </summary>
        private readonly Dictionary<MetaFeatureLobbyWidgetIdentifier, IMetaFeatureLobbyWidgetContext> _iconContextProviders = new Dictionary<MetaFeatureLobbyWidgetIdentifier, IMetaFeatureLobbyWidgetContext>();

        public IMetaFeatureLobbyWidgetContext Get(MetaFeatureLobbyWidgetIdentifier iconIdentifier)
        {
            if (_iconContextProviders.TryGetValue(iconIdentifier, out var context))
            {
                return context;
            }

            context = new MetaFeatureLobbyWidgetContext();
            _iconContextProviders[iconIdentifier] = context;
            return context;
        }

        public void Reset(MetaFeatureLobbyWidgetIdentifier iconIdentifier)
        {
            // Removing an identifier that has no entry does nothing.
            _iconContextProviders.Remove(iconIdentifier);
        }
    }
}
