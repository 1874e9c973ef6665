/*
 * Loads JSON config models from resources. The async path first downloads the remote resource
 * behind the path, then reads and deserializes it. It returns an empty OperationResult for a
 * failed download, a null model or a read error, logging only the last two. The sync path reads
 * the local resource directly, logs a fatal entry on failure and rethrows.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using ContentSystem.Resources;
using Core;
using Newtonsoft.Json;
using XLog;

namespace BB.Features.ResourceConfig
{
    /// <summary>
    /// UI config loader.
    /// </summary>
    internal class ResourceConfigLoader : IResourceConfigLoader
    {
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;

        private readonly ResourceFactory _resourceFactory;

        public ResourceConfigLoader(IDownloadRemoteResourceCommand downloadRemoteResourceCommand, ResourceFactory resourceFactory)
        {
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _resourceFactory = resourceFactory;
        }

        /// <summary>
        /// Loads UI config asynchronously.
        /// </summary>
        /// <typeparam name="TModel">Type of UI config model.</typeparam>
        /// <param name="path">Resource path.</param>
        /// <param name="token">Awaiting cancellation token.</param>
        /// <returns>Loaded UI config.</returns>
        public async Task<OperationResult<TModel>> GetConfigAsync<TModel>(string path, CancellationToken token) where TModel : class
        {
            Log.Info("Starting loading ui config from " + path);
            // The download works on a content node key derived from the path, while the read
            // afterwards uses the path itself.
            var nodeKey = ResourceMetadataUtils.GetContentNodeKey(path);

            // This await sits outside the try, so anything the download throws reaches the caller
            // unlogged.
            var isSuccessful = await _downloadRemoteResourceCommand
                .DownloadAsync(nodeKey, DownloadSettings.Default, token);
            if (!isSuccessful) return new OperationResult<TModel>();
            try
            {
                var result = ReadConfig<TModel>(path);
                // Json.NET returns null for an empty or literal null document, which is treated
                // here as a failure.
                if (result != null)
                    return new OperationResult<TModel>(result);
                Log.Error($"Read config is empty (path={path}).");
                return new OperationResult<TModel>();
            }
            catch (Exception e)
            {
                Log.Error("Unable to read ui config from " + path, e);
                return new OperationResult<TModel>();
            }
        }

        /// <summary>
        /// Loads UI config.
        /// </summary>
        /// <typeparam name="TModel">Type of UI config model.</typeparam>
        /// <param name="path">Resource path.</param>
        /// <returns>Loaded UI config.</returns>
        public TModel GetConfig<TModel>(string path)
        {
            Log.Info("Starting reading ui config from " + path);
            try
            {
                // No download happens here, so the resource must already be available to the
                // factory.
                return ReadConfig<TModel>(path);
            }
            catch (Exception e)
            {
                Log.Fatal("Unable to read ui config from " + path, e);
                throw;
            }
        }

        private TModel ReadConfig<TModel>(string path)
        {
            // The reader and then the stream are disposed even when reading or deserializing
            // throws.
            using (var stream = _resourceFactory.OpenStream(path))
            using (var reader = new StreamReader(stream))
            {
                var modelJson = reader.ReadToEnd();
                // The whole text is read first, then deserialized with JsonConvert's default
                // settings.
                return JsonConvert.DeserializeObject<TModel>(modelJson);
            }
        }

        #region Private fields

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ResourceConfigLoader));

        #endregion
    }
}
