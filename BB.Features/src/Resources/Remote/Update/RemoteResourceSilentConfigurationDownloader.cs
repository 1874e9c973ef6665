/*
 * Downloads the remote resource map version and the map itself, returning null instead of throwing
 * when a download does not complete. Each download runs through an execution strategy built once
 * in the constructor from a builder the factory supplies. The handlers registered with each
 * builder only log the exception. DownloadMapAsync takes a version string and asks the
 * configuration provider for that version's map, so the version is obtained first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Execution;
using BB.Features.ErrorHandling;
using RemoteResources;
using XLog;
using Core;
using Telrania.Http.Exceptions;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Resources.Remote.Update
{
    internal sealed class RemoteResourceSilentConfigurationDownloader : IRemoteResourceSilentConfigurationDownloader
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RemoteResourceSilentConfigurationDownloader));

        private readonly IRemoteResourceConfigurationDownloader _configurationDownloader;

        private readonly IRemoteResourceConfigurationProvider _configurationProvider;

        private readonly IRemoteResourceConfigurationSettings _configurationSettings;

        private readonly IRemoteResourceUriResolver _uriResolver;

        /// <summary>
        /// Two separate strategies are kept because the two calls return different result types and
        /// only the map strategy also handles RemoteResourceException.
        /// </summary>
        private readonly IExecutionStrategy<string> _downloadVersionStrategy;

        private readonly IExecutionStrategy<GetRemoteResourceMapResult> _downloadMapStrategy;

        public RemoteResourceSilentConfigurationDownloader(
            IRemoteResourceConfigurationDownloader configurationDownloader,
            IRemoteResourceConfigurationProvider configurationProvider,
            IRemoteResourceConfigurationSettings configurationSettings,
            IRemoteResourceUriResolver uriResolver,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory)
        {
            _configurationDownloader = configurationDownloader;
            _configurationProvider = configurationProvider;
            _configurationSettings = configurationSettings;
            _uriResolver = uriResolver;
            // The factory is invoked once for each strategy.
            _downloadVersionStrategy = BuildDownloadVersionStrategy(executionStrategyBuilderFactory);
            _downloadMapStrategy = BuildDownloadMapStrategy(executionStrategyBuilderFactory);
        }

        public async Task<string> DownloadVersionAsync(CancellationToken cancellationToken)
        {
            Log.Info("Downloading the resource map version");

            // The version stays null unless the strategy reports completion, so callers must check
            // for null before requesting the map.
            string version = null;
            var result = await DownloadVersionInternalAsync(cancellationToken);

            if (result.IsCompleted)
            {
                version = result.Result;
                Log.Info("The resource map version downloaded");
            }
            else
            {
                Log.Warn("The resource map version has not been downloaded");
            }

            return version;
        }

        public async Task<RemoteResourceMap> DownloadMapAsync(string version, CancellationToken cancellationToken)
        {
            Log.Info("Downloading the resource map");

            var result = await _downloadMapStrategy.ExecuteAsync(
                () => _configurationProvider.GetRemoteResourceMapAsync(version),
                cancellationToken);

            // Result.Map is read only from a completed result. Any other outcome logs a warning
            // and returns null.
            if (result.IsCompleted)
            {
                Log.Info("The resource map downloaded");
                return result.Result.Map;
            }

            Log.Warn("The resource map has not been downloaded");
            return null;
        }

        private async Task<IOperationResult<string>> DownloadVersionInternalAsync(CancellationToken cancellationToken)
        {
            // The version URL is resolved on every call from the configured version file name.
            var versionUrl = _uriResolver.ResolveVersion(_configurationSettings.VersionFileName);

            return await _downloadVersionStrategy.ExecuteAsync(
                () => _configurationDownloader.DownloadVersionAsync(versionUrl),
                cancellationToken);
        }

        private static IExecutionStrategy<string> BuildDownloadVersionStrategy(Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory)
        {
            // Registers only a logging handler for NoResponseException. No handler for any other
            // exception type is registered on this builder.
            return
                executionStrategyBuilderFactory()
                    .ExecuteIf<NoResponseException>(HandleNoResponseAsync)
                    .Build<string>();
        }

        private static IExecutionStrategy<GetRemoteResourceMapResult> BuildDownloadMapStrategy(Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory)
        {
            return
                executionStrategyBuilderFactory()
                    .ExecuteIf<NoResponseException>(HandleNoResponseAsync)
                    .ExecuteIf<RemoteResourceException>(HandleRemoteResourceExceptionAsync)
                    .Build<GetRemoteResourceMapResult>();
        }

        /// <summary>
        /// Returns an already-completed task after logging, because the builder takes handlers that
        /// return a Task.
        /// </summary>
        private static Task HandleNoResponseAsync(NoResponseException exception)
        {
            Log.Error("No response from the server", exception);
            return Task.CompletedTask;
        }

        private static Task HandleRemoteResourceExceptionAsync(RemoteResourceException exception)
        {
            Log.Error("Remote resource exception during map download", exception);
            return Task.CompletedTask;
        }
    }
}
