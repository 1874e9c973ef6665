/*
 * Shows a splash background under a root node and removes it again. It prefers a previously
 * downloaded dynamic splash package from the cache and otherwise falls back to a built-in package.
 * A package is registered with the content registrar before its scene is loaded through the
 * content provider. A failed dynamic attempt clears the remembered splash path, unloads the
 * content and logs a warning. A failed built-in attempt turns off extracted resources when they
 * were in use, then rethrows.
 */
using BB.Assets;
using BB.Features.Resources.Remote.Default;
using BB.Features.Settings;
using BB.Features.Splash.Views;
using Composition = Monosyne.Scene.Common.Composition;

namespace BB.Features.Splash
{
    using System;
    using Core.Storage;
    using ContentSystem.Scenes;
    using ContentSystem;
    using Monosyne.Content;
    using Monosyne.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Storage;
    using XLog;

    public class DefaultSplash : ISplash
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(DefaultSplash));

        private readonly ScreenSettings _screenSettings;
        private readonly ApplicationSettings _applicationSettings;
        private readonly SplashSettings _splashSettings;
        private readonly DefaultResourceSettings _defaultResourceSettings;
        private readonly IDirectory _cacheDirectory;

        private readonly IContentProvider _contentProvider;
        private readonly IDymanicContentRegistrar _contentRegistrar;
        private readonly string _builtInSplashPath;

        private readonly ContainerNode _root;

        /// <summary>
        /// Null while hidden; Show and Hide check it so that repeated calls do nothing.
        /// </summary>
        private IBackground _splash;

        public DefaultSplash(
            ContainerNode root,
            ScreenSettings screenSettings,
            ApplicationSettings applicationSettings,
            SplashSettings splashSettings,
            DefaultResourceSettings defaultResourceSettings,
            IDirectory cacheDirectory,
            IContentProvider contentProvider,
            IDymanicContentRegistrar contentRegistrar,
            string builtInSplashPath)
        {
            _root = root;
            _screenSettings = screenSettings;
            _applicationSettings = applicationSettings;
            _splashSettings = splashSettings;
            _defaultResourceSettings = defaultResourceSettings;
            _cacheDirectory = cacheDirectory;
            _contentProvider = contentProvider;
            _contentRegistrar = contentRegistrar;
            _builtInSplashPath = builtInSplashPath;
        }

        public IBackground Background => _splash;

        public void Show()
        {
            if (_splash == null)
            {
                // A fresh background is built on each Show after a Hide. Packages the provider
                // already holds are not registered again.
                _splash = CreateSplash();
                _root.AddChild(_splash);
            }
        }

        public void Hide()
        {
            if (_splash != null)
            {
                _root.RemoveChild(_splash);
                _splash = null;
            }
        }

        private IBackground CreateSplash()
        {
            // Any dynamic-splash failure is absorbed in TryCreateDynamicSplash, so only a built-in
            // failure can escape Show.
            return TryCreateDynamicSplash(out var splash)
                ? splash
                : CreateBuiltInSplash();
        }

        private IBackground CreateBuiltInSplash()
        {
            // Read once, so the catch block acts on the same value the try used.
            var remotedUsed = _defaultResourceSettings.UseExtracted;

            try
            {
                if (remotedUsed)
                {
                    // With extracted resources in use, the built-in package is registered from
                    // RemoteResources/Packages in the cache. Otherwise nothing is registered here,
                    // and CreateBackground relies on the provider already holding
                    // _builtInSplashPath.
                    var remoteResourcesDirectory = _cacheDirectory
                        .Subdirectory("RemoteResources")
                        .Subdirectory("Packages");

                    RegisterSplash(remoteResourcesDirectory, _builtInSplashPath);
                }

                return CreateBackground(_builtInSplashPath, "background.object");
            }
            catch (ContentException)
            {
                if (remotedUsed)
                {
                    // Turning extraction off means a later attempt will not read the cached copy.
                    // The exception still reaches the caller.
                    _defaultResourceSettings.UseExtracted = false;
                }

                throw;
            }
        }

        private bool TryCreateDynamicSplash(out IBackground splash)
        {
            splash = null;

            // The dynamic splash is tried only when the stored application resolution height
            // equals the current screen height, the feature flag is on, and a path was recorded.
            // For example, 1080 against 720 goes straight to the built-in splash.
            if (_applicationSettings.ResolutionHeight == _screenSettings.ResolutionHeight
                && _splashSettings.IsDynamicSplashEnabled
                && _splashSettings.LastSplashPath.Value != null)
            {
                try
                {
                    // The content key and subdirectory are both "SplashScreen", the same key
                    // DynamicSplashLoader unregisters before replacing the package.
                    RegisterSplash(_cacheDirectory, "SplashScreen");

                    splash = CreateBackground("SplashScreen", "scene.object");
                }
                catch (ContentException ex)
                {
                    // Clearing the path stops later calls from retrying the dynamic splash until
                    // the loader records a new one. Unloading removes the registration if it was
                    // made.
                    _splashSettings.LastSplashPath.Value = null;
                    UnregisterDynamicSplash();

                    Log.Warn("Could not load dynamic splash scene", ex);
                }
            }

            // Only ContentException is caught; Background's constructor throws that type for a
            // broken scene, so such scenes also fall back.
            return splash != null;
        }

        private void RegisterSplash(IDirectory directory, string path)
        {
            // Keys already held are reused, which avoids building a second content manager for the
            // same package.
            if (_contentProvider.Contains(path))
            {
                return;
            }

            var packagePath = directory.Subdirectory(path);
            var package = packagePath.File("package.bip");
            if (!package.Exists)
            {
                // A missing package is reported as ContentException, so both callers' catch blocks
                // treat it like a bad scene.
                throw new ContentException($"Package[{package.Path}] doesn't exists");
            }

            var fileStorage = new FileStorage(packagePath.Path);
            // File storage is rooted at the package's own directory, and the binary package inside
            // it is loaded from that root.
            var contentManager = new ContentBuilder(_root.Game).BuildBinary(fileStorage, fileStorage.RootDirectory, "package.bip");
            _contentRegistrar.RegisterContent(path, contentManager);
        }

        private void UnregisterDynamicSplash()
        {
            if (_contentProvider.Contains("SplashScreen"))
            {
                _contentProvider.Unload("SplashScreen");
            }
        }
        
        private IBackground CreateBackground(string contentKey, string scene)
        {
            var packageInfo = _contentProvider.Get(contentKey);
            // The scene name differs by source: background.object for the built-in package and
            // scene.object for the dynamic one.
            var background = new Background(packageInfo.ContentManager.Load<ContainerNode>(scene), packageInfo.ContentManager);
            background.AddOwnership(packageInfo);

            return background;
        }
    }
}
