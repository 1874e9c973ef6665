/*
 * Downloads the splash package named by the preloader model into the splash directory, validates
 * it, and records its path in SplashSettings for DefaultSplash to use later. A download happens
 * only when the recorded path differs from the preloader's id or the file is missing. When the
 * feature is off or no valid asset is known, cached files and registrations are removed instead.
 * Failures inside the download are logged, not thrown.
 */
using System;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.Models.Preloader;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Splash;
using Telrania.Http;
using Telrania.Http.Request;
using Core.Storage;
using Core.Utils;
using DynamicConfig;
using Monosyne;
using XLog;
using HttpMethod = Telrania.Http.Request.HttpMethod;
using IFile = Core.Storage.IFile;

namespace BB.Features.Splash
{
    using System.IO;
    using ContentSystem;
    
    public class DynamicSplashLoader : IDynamicSplashLoader
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(DynamicSplashLoader));

        private readonly SplashSettings _splashSettings;
        private readonly IHttpService _httpService;
        private readonly IDirectory _splashsDirectory;
        private readonly IContentProvider _contentProvider;
        private readonly IDymanicContentRegistrar _dymanicContentRegistrar;
        private readonly IPackageValidator _packageValidator;
        private readonly IRemoteResourceUriResolver _remoteResourceUriResolver;
        private readonly PreloaderModel _preloaderModel;

        public DynamicSplashLoader(
            SplashSettings splashSettings,
            GameSession gameSession,
            IHttpService httpService,
            IDirectory splashsDirectory,
            IContentProvider contentProvider,
            IDymanicContentRegistrar dymanicContentRegistrar,
            IDynamicConfig dynamicConfig,
            IPackageValidator packageValidator,
            IRemoteResourceUriResolver remoteResourceUriResolver)
        {
            _splashSettings = splashSettings;
            _httpService = httpService;
            _splashsDirectory = splashsDirectory;
            _contentProvider = contentProvider;
            _dymanicContentRegistrar = dymanicContentRegistrar;
            _packageValidator = packageValidator;
            _remoteResourceUriResolver = remoteResourceUriResolver;
            _preloaderModel = gameSession.Preloader;

            // The remote config value overwrites the stored flag each time a loader is
            // constructed; DefaultSplash reads the same flag.
            _splashSettings.IsDynamicSplashEnabled.Value = dynamicConfig.Get<bool>("game:dynamic_splash_screen_enabled");

            splashsDirectory.Create();
        }

        /// <summary>
        /// Being async void, this hands control back to its caller at the first await, and its
        /// exceptions cannot be observed through a task.
        /// </summary>
        public async void LoadDynamicSplash(CancellationToken token)
        {
            var package = _splashsDirectory.File("package.bip");

            if (_splashSettings.IsDynamicSplashEnabled && SplashAssetExists)
            {
                var splashPathId = _preloaderModel.SplashPathId;

                // Downloads again when the recorded path differs from the preloader's id or the
                // file is gone. A package file with a stale path is replaced.
                if (_splashSettings.LastSplashPath != splashPathId || package.Exists == false)
                {
                    // Cleared first, so a failed or interrupted download leaves no recorded path
                    // that points at a deleted or partial package.
                    _splashSettings.LastSplashPath.Value = null;
                    RemoveOldSplashScreen(package);
                    var splashUrl = GetSplashUrl();

                    try
                    {
                        await DownloadSplashScreenAsync(token, splashUrl, package);

                        if (_packageValidator.Validate(package))
                        {
                            // A cancelled run keeps the validated file but records no path. The
                            // next run therefore sees a mismatch and downloads again.
                            if (!token.IsCancellationRequested)
                            {
                                _splashSettings.LastSplashPath.Value = splashPathId;
                            }
                        }
                        else
                        {
                            package.Delete();
                        }
                    }
                    catch (IOException ex)
                    {
                        // File-system failures are logged; the recorded path stays null.
                        Log.Error("Unable to create package file", ex);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        // Any other failure, including HTTP errors, is logged the same way.
                        Log.Error("Unable to load dynamic splash screen package.", ex);
                    }
                }
            }
            else
            {
                // With the feature off or no valid asset, the package and its registration are
                // dropped, and the path is cleared.
                RemoveOldSplashScreen(package);
                _splashSettings.LastSplashPath.Value = null;
            }
        }

        private bool SplashAssetExists
        {
            // The preloader model may be null, so it is checked before IsValid is read.
            get { return _preloaderModel != null && _preloaderModel.IsValid; }
        }

        private string GetSplashUrl()
        {
            // The URL comes from the preloader's asset id and revision plus the package file name.
            return _remoteResourceUriResolver.ResolveResource(
                _preloaderModel.AssetId, _preloaderModel.AssetRevision, "package.bip");
        }

        private async Task DownloadSplashScreenAsync(CancellationToken token, string url, IFile file)
        {
            var request = new HttpRequest(HttpMethod.Get, url);
            var response = await _httpService.GetStreamResponse(request, token, c =>
            {
                // The no-cache and no-store directives ask for a fresh copy instead of one held by
                // an HTTP cache.
                c.DefaultRequestHeaders.CacheControl = new CacheControlHeaderValue()
                {
                    NoCache = true,
                    NoStore = true
                };
            });

            // The using block closes the file stream even when the copy throws or is cancelled.
            using (var fileStream = file.Open(XFileMode.Create))
            {
                await response.GetResult().FastCopyToAsync(fileStream, token);
            }
        }

        private void RemoveOldSplashScreen(IFile file)
        {
            // Unregisters the "SplashScreen" key before deleting, so the content provider no
            // longer holds content for the removed file.
            if (_contentProvider.Contains("SplashScreen"))
            {
                _dymanicContentRegistrar.UnregisterContent("SplashScreen", false);
            }

            file.DeleteSafe();
        }
    }
}
