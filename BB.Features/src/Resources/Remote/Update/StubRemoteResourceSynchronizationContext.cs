using System;
using Core.Utils;

namespace BB.Features.Resources.Remote.Update
{
    /// <inheritdoc />
    internal sealed class StubRemoteResourceSynchronizationContext : IRemoteResourceSynchronizationContext
    {
        #region Interface

        /// <inheritdoc />
        public bool BeginUpdateResources(int timeoutMilliseconds = -1) => true;

        /// <inheritdoc />
        public void EndUpdateResources()
        {
        }

        /// <inheritdoc />
        public bool BeginCreateResources(int timeoutMilliseconds = -1) => true;

        /// <inheritdoc />
        public void EndCreateResources()
        {
        }

        /// <inheritdoc />
        public IDisposable UpdateResources(int timeoutMilliseconds = -1) => Disposable.NullDisposable;

        /// <inheritdoc />
        public IDisposable CreateResources(int timeoutMilliseconds = -1) => Disposable.NullDisposable;

        #endregion
    }
}
