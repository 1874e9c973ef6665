/*
 * Wraps the content registrar so that unregistering a package is refused, rather than forced,
 * while its content is in use. TryUnregister asks two sources whether the path is used: the usage
 * manager's counts and the content provider. A disagreement between them is sent as an event.
 * Register and IsRegistered pass straight through to the wrapped registrar.
 */
using BB.Features.ErrorHandling;
using BB.Features.Resources.Remote.Models;
using ContentSystem;
using EventStream;
using System;
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.Resources.Remote.Update
{
    internal sealed class RemoteResourceSafeContentRegistrar : IRemoteResourceSafeContentRegistrar
    {
        private readonly IRemoteResourceContentRegistrar _contentRegistrar;

        private readonly IRemoteResourceUsageManager _usageManager;

        private readonly IErrorHandler _errorHandler;

        private readonly IContentProvider _contentProvider;

        private readonly IEventStream _eventStream;

        public RemoteResourceSafeContentRegistrar(
            IRemoteResourceContentRegistrar contentRegistrar,
            IRemoteResourceUsageManager usageManager,
            IErrorHandler errorHandler,
            IContentProvider contentProvider,
            IEventStream eventStream)
        {
            _contentRegistrar = contentRegistrar;
            _usageManager = usageManager;
            _errorHandler = errorHandler;
            _contentProvider = contentProvider;
            _eventStream = eventStream;
        }

        public void Register(RemoteResourcePackage package)
        {
            _contentRegistrar.Register(package);
        }

        public bool TryUnregister(RemoteResourcePackage package)
        {
            var path = package.ContentPath;
            // Both sources are queried on every call, and if either reports use the answer is
            // false. Example: counted usage true with provider false returns false and sends one
            // mismatch event; both true returns false with no event.
            var usageCounted = _usageManager.HasUsages(path);
            var legacyUsageCounted = _contentProvider.IsUsed(path);

            if (usageCounted || legacyUsageCounted)
            {
                if (usageCounted != legacyUsageCounted)
                {
                    _eventStream.SendAsync(
                        GeneratedEvents.RESOURCE_USAGE_MISMATCH(path, legacyUsageCounted, usageCounted));
                }

                return false;
            }

            // A package that is not registered counts as already unregistered, so true is returned
            // without calling Unregister.
            if (_contentRegistrar.IsRegistered(package))
            {
                try
                {
                    _contentRegistrar.Unregister(package);
                }
                catch (ContentException exception) when (IsUsedResourceException(package, exception))
                {
                    // Only the content exception whose message matches the in-use text becomes
                    // reported error 15010 and a false result. Any other exception propagates to
                    // the caller.
                    _errorHandler.Handle(
                        new ReportableError(
                            15010,
                            $"The package '{path}' has not been unregistered because it is still in use",
                            exception));

                    return false;
                }
            }

            return true;
        }

        public bool IsRegistered(RemoteResourcePackage package)
        {
            return _contentRegistrar.IsRegistered(package);
        }

        /// <summary>
        /// Needs an exact, ordinal match of the whole message built from the content path. Any
        /// other wording or casing is not recognized.
        /// </summary>
        private static bool IsUsedResourceException(RemoteResourcePackage package, ContentException exception)
        {
            return $"Trying to unregister ContentNode[{package.ContentPath}] while it is still being used".Equals(
                exception.Message,
                StringComparison.Ordinal);
        }
    }
}
