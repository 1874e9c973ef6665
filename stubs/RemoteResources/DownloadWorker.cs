// Replaces the RemoteResources library's download worker (stand-in written from the game's callers).
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace RemoteResources
{
    /// <summary>
    /// Fetches one resource into the storage: from the local file system for file URLs and plain
    /// paths, over HTTP otherwise. Offset and Size of the resource follow the bytes written.
    /// </summary>
    public class DownloadWorker
    {
        private const int BufferSize = 64 * 1024;

        private readonly DownloadWorkerSettings _settings;

        public DownloadWorker(DownloadWorkerSettings settings)
        {
            _settings = settings;
        }

        public async Task DownloadAsync<TBundleId>(IDownloadable<TBundleId> resource, IRemoteResourceStorage storage, Action progress, CancellationToken token)
        {
            var url = resource.Url;
            var offset = _settings.ChunkedDownload && resource.Offset > 0 && storage.GetFileSize(resource.FileName) == resource.Offset
                ? resource.Offset
                : 0;

            HttpClient client = null;
            HttpResponseMessage response = null;
            Stream source = null;
            try {
                long total;
                if (TryGetLocalPath(url, out var path)) {
                    source = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                    total = source.Length;
                    source.Position = Math.Min(offset, total);
                }
                else {
                    client = new HttpClient { Timeout = _settings.HttpTimeout > TimeSpan.Zero ? _settings.HttpTimeout : Timeout.InfiniteTimeSpan };
                    var request = new HttpRequestMessage(HttpMethod.Get, url);
                    if (offset > 0) {
                        request.Headers.Range = new RangeHeaderValue(offset, null);
                    }

                    response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
                    response.EnsureSuccessStatusCode();
                    if (response.StatusCode != System.Net.HttpStatusCode.PartialContent) {
                        offset = 0;
                    }

                    var length = response.Content.Headers.ContentLength;
                    total = length.HasValue ? offset + length.Value : -1;
                    source = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                }

                if (_settings.SizeCheckPolicy == ResourceSizeCheckPolicy.Strict && total >= 0 && resource.Size > 0 && total != resource.Size) {
                    throw new RemoteResourceInvalidException($"Resource [{resource.BundleId}] is {total} bytes at the source, {resource.Size} expected");
                }

                if (total >= 0 && total - offset > storage.GetAvailableSpace()) {
                    throw new RemoteResourceLowDiskSpaceException($"Resource [{resource.BundleId}] needs {total - offset} bytes, {storage.GetAvailableSpace()} free");
                }

                resource.Offset = offset;
                if (total >= 0) {
                    resource.Size = (int) total;
                }

                using (var target = storage.OpenReadWrite(resource.FileName)) {
                    target.SetLength(offset);
                    target.Position = offset;
                    await CopyAsync(source, target, resource, progress, token).ConfigureAwait(false);
                }

                if (total < 0) {
                    resource.Size = resource.Offset;
                }
                else if (_settings.SizeCheckPolicy == ResourceSizeCheckPolicy.Strict && resource.Offset != total) {
                    throw new RemoteResourceInvalidException($"Resource [{resource.BundleId}] received {resource.Offset} of {total} bytes");
                }
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested) {
                throw;
            }
            catch (RemoteResourceException) {
                throw;
            }
            catch (Exception e) {
                throw new RemoteResourceException($"Download of resource [{resource.BundleId}] from {url} failed", e);
            }
            finally {
                source?.Dispose();
                response?.Dispose();
                client?.Dispose();
            }
        }

        private async Task CopyAsync<TBundleId>(Stream source, Stream target, IDownloadable<TBundleId> resource, Action progress, CancellationToken token)
        {
            var buffer = new byte[BufferSize];
            while (true) {
                token.ThrowIfCancellationRequested();
                int read;
                using (var readCancellation = _settings.ForceCancelReadOnTokenCancel
                           ? CancellationTokenSource.CreateLinkedTokenSource(token)
                           : new CancellationTokenSource()) {
                    if (_settings.SetReadTimeout && _settings.ReadTimeout > TimeSpan.Zero) {
                        readCancellation.CancelAfter(_settings.ReadTimeout);
                    }

                    try {
                        read = await source.ReadAsync(buffer, 0, buffer.Length, readCancellation.Token).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException) when (!token.IsCancellationRequested) {
                        throw new RemoteResourceException($"Reading resource [{resource.BundleId}] timed out");
                    }
                }

                if (read == 0) {
                    return;
                }

                await target.WriteAsync(buffer, 0, read, token).ConfigureAwait(false);
                resource.Offset += read;
                progress?.Invoke();
            }
        }

        private static bool TryGetLocalPath(string url, out string path)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri)) {
                path = uri.IsFile ? uri.LocalPath : null;
                return uri.IsFile;
            }

            path = Path.GetFullPath(url);
            return true;
        }
    }
}
