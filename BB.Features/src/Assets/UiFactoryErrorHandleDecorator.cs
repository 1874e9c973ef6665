/*
 * Wraps another IUiFactory and reacts to view creation failures that look like resource problems.
 * Each Create and TryCreate call goes to the inner factory. If it throws one of the types listed
 * in IsResourceException, HandleException forces a package size check and adds the view's content
 * key to the CRC check list. It also turns off extracted default resources when the path belongs
 * to a default package, and reports a silent error that carries the resource version. The
 * exception is then rethrown unchanged, so callers still see the failure, and other exceptions
 * pass straight through.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Default;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.MonosyneExt;
using ContentSystem;
using Monosyne.Exceptions;
using BB.Logging;
using System.Collections.Generic;
using XLog;
using BB.Features.Resources.Remote.Models;
using RemoteResources;

namespace BB.Features.Assets
{
    class UiFactoryErrorHandleDecorator : IUiFactory
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("UiFactoryErrorHandleDecorator", LogCategory.Core);

        private readonly IUiFactory _uiFactory;
        private readonly IDefaultResourceSettings _defaultResourceSettings;
        private readonly ICheckPackageFileSettings _checkPackageFileSettings;
        private readonly ISilentErrorHandler _silentErrorHandler;
        private readonly IUiControlSceneMetadataResolver _metadataResolver;
        private readonly IDefaultResourceMapProvider _defaultMapProvider;
        private readonly RemoteResourceBundleRepository<string, RemoteResourcePackage> _bundleRepository;

        public UiFactoryErrorHandleDecorator(
            IUiFactory uiFactory,
            ICheckPackageFileSettings checkPackageFileSettings,
            IDefaultResourceSettings defaultResourceSettings,
            ISilentErrorHandler silentErrorHandler,
            IUiControlSceneMetadataResolver metadataResolver,
            IDefaultResourceMapProvider defaultMapProvider,
            RemoteResourceBundleRepository<string, RemoteResourcePackage> bundleRepository)
        {
            _uiFactory = uiFactory;
            _checkPackageFileSettings = checkPackageFileSettings;
            _defaultResourceSettings = defaultResourceSettings;
            _silentErrorHandler = silentErrorHandler;
            _metadataResolver = metadataResolver;
            _defaultMapProvider = defaultMapProvider;
            _bundleRepository = bundleRepository;
        }

        public TView Create<TView>(bool initialize = true) where TView : IContentView
        {
            return WrapException(() => _uiFactory.Create<TView>(initialize));
        }

        public TView Create<TView>(string path, bool initialize = true) where TView : IContentView
        {
            return WrapException(() => _uiFactory.Create<TView>(path, initialize), path);
        }

        /// <summary>
        /// TryCreate has its own try block instead of using WrapException, because C# lambdas
        /// cannot capture an out parameter.
        /// </summary>
        public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView
        {
            try
            {
                return _uiFactory.TryCreate(out view, initialize);
            }
            catch (Exception e) when(IsResourceException(e))
            {
                HandleException<TView>(e, null);
                throw;
            }
        }

        public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView
        {
            try
            {
                return _uiFactory.TryCreate(path, out view, initialize);
            }
            catch (Exception e) when(IsResourceException(e))
            {
                HandleException<TView>(e, path);
                throw;
            }
        }

        /// <summary>
        /// The when filter is tested before unwinding, so exceptions outside the resource list are
        /// never caught; throw; rethrows the original exception with its stack trace.
        /// </summary>
        private T WrapException<T>(Func<T> func)
        {
            try
            {
                return func();
            }
            catch (Exception e) when(IsResourceException(e))
            {
                HandleException<T>(e, null);
                throw;
            }
        }

        /// <summary>
        /// Same as above, but passes the known path on so HandleException does not have to resolve
        /// it from metadata.
        /// </summary>
        private T WrapException<T>(Func<T> func, string path)
        {
            try
            {
                return func();
            }
            catch (Exception e) when(IsResourceException(e))
            {
                HandleException<T>(e, path);
                throw;
            }
        }

        /// <summary>
        /// The package size check is forced for every failure. The CRC list and the extracted flag
        /// need a path, either the one passed in or one resolved from the view type's scene
        /// metadata. The error is reported even when no path is found, in which case path is null.
        /// </summary>
        private void HandleException<TView>(Exception e, string path)
        {
            _checkPackageFileSettings.ForceCheckPackageSize = true;
            
            if (path != null || TryGetPath<TView>(out path))
            {
                _checkPackageFileSettings.ForceCheckCrcPackages = UpdateCheckCrcPackages(path);
                
                if (_defaultResourceSettings.UseExtracted && IsDefaultResourcePath(path))
                {
                    _defaultResourceSettings.UseExtracted = false;
                }
            }

            ReportCreateViewFailed<TView>(e, path);
        }

        /// <summary>
        /// Error code 20101 is used when an AssetElementNotFoundException appears anywhere in the
        /// exception chain, and that exception's message becomes the report message. Otherwise the
        /// code is 20100, with the view type in the message.
        /// </summary>
        private void ReportCreateViewFailed<TView>(Exception e, string path)
        {
            string version = GetResourceVersion(path);
            var inner = GetInnerException<AssetElementNotFoundException>(e);
            var error = inner != null
                ? new ReportableError(
                    errorCode: 20101,
                    message: inner.Message,
                    exception: e)
                : new ReportableError(
                    errorCode: 20100,
                    message: $"View {typeof(TView)} creation failed",
                    exception: e);
            error.ErrorContext = new ViewCreationErrorContext(path, version, typeof(TView).ToString());
            _silentErrorHandler.Handle(error);
        }

        /// <summary>
        /// Returns a new array one longer than the old, with the content key appended; the old
        /// array is not changed. Nothing checks for duplicates, so a path that fails twice appears
        /// twice.
        /// </summary>
        private string[] UpdateCheckCrcPackages(string path)
        {
            var old = _checkPackageFileSettings.ForceCheckCrcPackages;
            var size = old.Length;
            var updated = new string[size + 1];
            Array.Copy(old, updated, size);
            updated[size] = ResourceMetadataUtils.GetContentNodeKey(path);
            return updated;
        }

        /// <summary>
        /// Any exception from the resolver is logged and treated as no path, so this lookup does
        /// not replace the error already being handled.
        /// </summary>
        private bool TryGetPath<TView>(out string path)
        {
            try
            {
                path = _metadataResolver.Resolve(typeof(TView)).Path;
            }
            catch (Exception e)
            {
                Log.Error("Unable to resolve view path", e);
                path = null;
            }

            return path != null;
        }

        /// <summary>
        /// True when the path's content key equals a package id in the default resource map. The
        /// comparison is ordinal, so case must match.
        /// </summary>
        private bool IsDefaultResourcePath(string path)
        {
            var key = ResourceMetadataUtils.GetContentNodeKey(path);
            
            var ignoreCase = StringComparer.Ordinal;
            return _defaultMapProvider.Get().Packages
                .Select(config => config.Id)
                .Contains(key, ignoreCase);
        }

        /// <summary>
        /// Checks e itself first, then walks InnerException until it finds a T or the chain ends.
        /// </summary>
        private static T GetInnerException<T>(Exception e) where T : Exception
        {
            while (e != null)
            {
                if (e is T t)
                {
                    return t;
                }
                
                e = e.InnerException;
            }
            
            return null;
        }

        /// <summary>
        /// NullReferenceException is in the list too, so any null dereference during view creation
        /// gets the same handling.
        /// </summary>
        private static bool IsResourceException(Exception e)
        {
            return e is NullReferenceException
                   || e is MonosyneOperationFailedException
                   || e is ControlResolvingException
                   || e is AssetElementNotFoundException
                   || e is ContentException;
        }
        /// <summary>
        /// Looks up the bundle keyed by the content key, and if there is none, searches the
        /// resources of every bundle. Returns the version of the first resource whose ContentPath
        /// matches the key ordinally, or "?" when path is null or nothing matches.
        /// </summary>
        private string GetResourceVersion(string path)
        {
            if (path == null)
            {
                return "?";
            }
            var contentPath = ResourceMetadataUtils.GetContentNodeKey(path);
            var field = _bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(contentPath);
            IEnumerable<RemoteResourcePackage> resources = field != null
                ? field.Resources
                : _bundleRepository
                    .GetAll<RemoteResourceBundle<string, RemoteResourcePackage>>()
                    .SelectMany(b => b.Resources);

            return resources
                .FirstOrDefault(r => r.ContentPath.Equals(contentPath, StringComparison.Ordinal))
                ?.Version
                ?? "?";
        }
    }

    class ViewCreationErrorContext : ErrorContextBase
    {
        public readonly string path;
        public readonly string version;
        public readonly string type;

        public override DomainCode DomainCode => DomainCode.Resources;

        public override string DomainMessage => "View " + type + " creation error. Resource " + path + ":" + version;

        public ViewCreationErrorContext (string path, string version, string type)
        {
            // Only path gets a "?" default here; version comes from GetResourceVersion, which
            // already returns "?" instead of null.
            this.path = path ?? "?";
            this.version = version;
            this.type = type;
        }
    }
}
