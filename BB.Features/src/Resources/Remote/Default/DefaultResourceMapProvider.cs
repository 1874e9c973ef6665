/*
 * Reads the default resource map once through the reader and hands the same instance to every
 * later call.
 */
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Resources.Remote.Default
{
    internal sealed class DefaultResourceMapProvider : IDefaultResourceMapProvider
    {
        private readonly IDefaultResourceMapReader _defaultMapReader;
        private RemoteResourceMap _defaultMap;

        public DefaultResourceMapProvider(IDefaultResourceMapReader defaultMapReader)
        {
            _defaultMapReader = defaultMapReader;
        }

        #region IDefaultResourceMapProvider members

        /// <summary>
        /// A null result from Read is not cached, so the next call reads again.
        /// </summary>
        public RemoteResourceMap Get() 
            => _defaultMap ??= _defaultMapReader.Read();

        #endregion
    }
}
