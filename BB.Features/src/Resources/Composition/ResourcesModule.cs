/*
 * Registers the remote resource subsystem in the container: cache subdirectories, two download
 * pipelines, storages and caches, update and comparison services, lazy loaders and the extraction
 * of bundled default resources. Registrations are linked by string keys. A consumer takes the
 * keyed variant of a dependency through WithResolveNamedParameter or ResolveKeyed, and otherwise
 * the unkeyed one. Two download pipelines exist, a default one and one keyed
 * TrackableRemoteResources. A facade combines both queues and is wrapped by several decorators.
 * Singletons such as the resource manager, the caches and the event dispatcher hold state shared
 * by every consumer in the container.
 */
using System;
using System.Threading;
using BB.Assets;
using BB.Features.Composition.Infra;
using BB.Features.Quests;
using BB.Features.Resources.Loader;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.BundleGenerators;
using BB.Features.Resources.Remote.Cache;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Default;
using BB.Features.Resources.Remote.ExternalAssetsLazyLoading;
using BB.Features.Resources.Remote.LazyLoading;
using BB.Features.Resources.Remote.Statistics;
using BB.Features.Resources.Remote.Update;
using BB.Features.Resources.Remote.Update.Comparison;
using BB.Features.Settings;
using Core.Settings;
using Core.Storage;
using DynamicConfig;
using Ioc;
using Monosyne;
using Monosyne.Platform;
using Monosyne.Storage;
using Monosyne.Threading;
using Monosyne.Utils;
using RemoteResources;

namespace BB.Features.Resources.Composition
{
    /// <inheritdoc />
    internal class ResourcesModule : ICompositionModule
    {
        #region Keys

        /// <summary>
        /// nameof yields the identifier text, so each constant equals its own name; RemoteResources
        /// is the string "RemoteResources". Several of these strings are both registration keys and
        /// directory names on disk. Renaming a constant therefore moves where data is stored, not
        /// just how it is looked up.
        /// </summary>
        private const string RemoteResources = nameof(RemoteResources);
        /// <summary>
        /// Used both as the key of the Packages directory and as its subdirectory name. The package
        /// storage, two resource storages, a verifier and the default resource extractor all
        /// resolve this key.
        /// </summary>
        private const string Packages = nameof(Packages);
        /// <summary>
        /// Names the subdirectory and the key-value storage that back the last-session cache.
        /// </summary>
        private const string LastSessionSettings = nameof(LastSessionSettings);
        /// <summary>
        /// Key only, with no matching directory; the storage under this key writes into the
        /// RemoteResources directory.
        /// </summary>
        private const string BundlesStorage = nameof(BundlesStorage);
        /// <summary>
        /// Key for the second download pipeline: settings, worker, downloader and queue are all
        /// registered under it, separately from the unkeyed set.
        /// </summary>
        private const string TrackableRemoteResources = nameof(TrackableRemoteResources);
        /// <summary>
        /// Names the downloads subdirectory; the download verifier, one resource storage and the
        /// clean-downloads command are bound to it.
        /// </summary>
        private const string Downloads = nameof(Downloads);
        /// <summary>
        /// Key for the factory that opens the bundled package archive, consumed as
        /// Func&lt;IFileStorage&gt;.
        /// </summary>
        private const string DefaultAssetStorage = nameof(DefaultAssetStorage);
        /// <summary>
        /// Key for the factory that opens the Packages directory as file storage.
        /// </summary>
        private const string PackageStorage = nameof(PackageStorage);
        /// <summary>
        /// Key shared by a key-value storage, the settings provider built on it and the
        /// check-package-file settings, which chain in that order.
        /// </summary>
        private const string CheckPackageFileSettings = nameof(CheckPackageFileSettings);

        #endregion

        /// <inheritdoc />
        public void Load(ContainerBuilder container)
        {
            // Register directories.
            container.RegisterDelegate(c => c.Resolve<Directories>().Cache.Subdirectory(RemoteResources)).Keyed(RemoteResources);
            // Every subdirectory here is resolved from the RemoteResources-keyed directory, so the
            // layout is Cache/RemoteResources/Packages, Cache/RemoteResources/LastSessionSettings
            // and Cache/RemoteResources/Downloads.
            container.RegisterDelegate(c => c.ResolveKeyed<IDirectory>(RemoteResources).Subdirectory(Packages)).Keyed(Packages);
            container.RegisterDelegate(c => c.ResolveKeyed<IDirectory>(RemoteResources).Subdirectory(LastSessionSettings)).Keyed(LastSessionSettings);
            container.RegisterDelegate(c => c.ResolveKeyed<IDirectory>(RemoteResources).Subdirectory(Downloads)).Keyed(Downloads);

            #region DownloadWorker

            // Unkeyed settings for the default download worker. Integer config values are seconds
            // converted through TimeSpan.FromSeconds; an http_timeout of 30 becomes a 30-second
            // TimeSpan.
            container.RegisterDelegate<DownloadWorkerSettings>(resolver =>
            {
                // Config values are read inside the delegate, so they are taken when the container
                // builds the settings, not when this module loads.
                var config = resolver.Resolve<IDynamicConfig>();
                // The size policy string is parsed case-insensitively (third Enum.Parse argument
                // true); a string that names no member, or a null one, makes Enum.Parse throw
                // during resolution.
                return new DownloadWorkerSettings(
                    TimeSpan.FromSeconds(config.Get<int>("remote_assets:http_timeout")),
                    config.Get<bool>("remote_assets:set_read_timeout"),
                    TimeSpan.FromSeconds(config.Get<int>("remote_assets:read_timeout")),
                    config.Get<bool>("remote_assets:chunked_download"),
                    config.Get<bool>("remote_assets:force_cancel_read_on_token_cancel"),
                    (ResourceSizeCheckPolicy)Enum.Parse(typeof(ResourceSizeCheckPolicy),
                        config.Get<string>("remote_assets:default_size_policy"), true));
            });

            // No key and no parameter binding, so this worker takes the unkeyed
            // DownloadWorkerSettings above. The unkeyed downloader below uses it together with the
            // Downloads-keyed verifier.
            container.Register<DownloadWorker>();

            // RemoteResourceDownloader
            container.Register<RemoteResourceDownloader<string, Remote.Models.RemoteResourcePackage>>()
                .WithResolveNamedParameter(typeof(IRemoteResourceVerifier), Downloads)
                .SingleInstance();

            #endregion

            #region TrackableDownloadWorker

            // Same config keys as the default settings except that the size policy comes from
            // remote_assets:trackable_size_policy. A change to a timeout or flag key has to be
            // made in both delegates to keep the pipelines alike.
            container.RegisterDelegate<DownloadWorkerSettings>(resolver =>
                {
                    var config = resolver.Resolve<IDynamicConfig>();
                    // Parsed the same way as the default policy: case-insensitive, and it throws
                    // on a name that is not an enum member.
                    return new DownloadWorkerSettings(
                        TimeSpan.FromSeconds(config.Get<int>("remote_assets:http_timeout")),
                        config.Get<bool>("remote_assets:set_read_timeout"),
                        TimeSpan.FromSeconds(config.Get<int>("remote_assets:read_timeout")),
                        config.Get<bool>("remote_assets:chunked_download"),
                    config.Get<bool>("remote_assets:force_cancel_read_on_token_cancel"),
                        (ResourceSizeCheckPolicy)Enum.Parse(typeof(ResourceSizeCheckPolicy),
                            config.Get<string>("remote_assets:trackable_size_policy"), true));
                })
                .Keyed(TrackableRemoteResources);

            // Starts the keyed chain: this worker takes the keyed settings, the keyed downloader
            // takes this worker, and the keyed queue takes that downloader. Dropping one binding
            // silently falls back to the unkeyed instance of that type.
            container.Register<DownloadWorker>()
                .WithResolveNamedParameter(typeof(DownloadWorkerSettings), TrackableRemoteResources)
                .Keyed(TrackableRemoteResources);

            // RemoteResourceDownloader
            container.Register<RemoteResourceDownloader<string, Remote.Models.RemoteResourcePackage>>()
                .WithResolveNamedParameter(typeof(IRemoteResourceVerifier), Downloads)
                .WithResolveNamedParameter(typeof(DownloadWorker), TrackableRemoteResources)
                .Keyed(TrackableRemoteResources)
                .SingleInstance();

            // RemoteResourceDownloadQueue
            container.Register<RemoteResourceDownloadQueue<string, Remote.Models.RemoteResourcePackage>>()
                .WithResolveNamedParameter(typeof(RemoteResourceDownloader<string, Remote.Models.RemoteResourcePackage>), TrackableRemoteResources)
                .Keyed(TrackableRemoteResources)
                .SingleInstance();

            #endregion

            // RemoteResourceDownloaderSettings
            container.Register<RemoteResourceDownloaderSettings>().SingleInstance();

            // The SynchronizationContext argument is computed per resolve from the game thread
            // environment, so the single ThreadWithContext is tied to the game thread's context.
            container.Register<ThreadWithContext>()
                .WithParameter(new CustomParameter(typeof(SynchronizationContext),
                    c => c.ResolveKeyed<IThreadEnvironment>(BB.Environment.Threads.Game).SynchronizationContext))
                .SingleInstance();


            // RemoteResourceEventAggregator
            container.Register<RemoteResourceEventAggregator>()
                .SingleInstance();

            // ProgressReporter
            container.Register<ProgressReporter<string>>()
                .SingleInstance();

            // RemoteResourceStorage
            container.Register<IRemoteResourceStorageExt, RemoteResourceStorage>()
                .WithResolveNamedParameter(typeof(IDirectory), Packages)
                .SingleInstance();

            // RemoteResourceStorage (for downloads)
            container.Register<RemoteResources.IRemoteResourceStorage, RemoteResourceStorage>()
                .WithResolveNamedParameter(typeof(IDirectory), Downloads)
                .SingleInstance();

            #region API

            // The key is a string literal, not one of the constants. Every
            // WithResolveNamedParameter naming it must match it exactly, including the bundles
            // storage further down.
            container.Register<IObjectSerializer, RemoteResourcePackagesListBinarySerializer>().Keyed("RemoteResourcePackagesListBinarySerializer");
            // Per-key files in the LastSessionSettings directory, serialized with the package-list
            // serializer keyed just above.
            container.Register<IKeyValueStorage, DirectFilePerKeyValueStorage>()
                .WithResolveNamedParameter(typeof(IDirectory), LastSessionSettings)
                .WithResolveNamedParameter(typeof(IObjectSerializer), "RemoteResourcePackagesListBinarySerializer")
                .Keyed(LastSessionSettings);

            // Serves as the settings interface for the string-keyed package type that the
            // downloaders and repository use.
            container.Register<StubRemoteResourceSettings>()
                .As<IRemoteResourceSettings<string, Remote.Models.RemoteResourcePackage>>()
                .SingleInstance();

            // The last-session cache reads and writes through the LastSessionSettings-keyed
            // storage.
            container.Register<IRemoteResourceLastSessionCache, RemoteResourceLastSessionCache>()
                .WithResolveNamedParameter(typeof(IKeyValueStorage), LastSessionSettings)
                .SingleInstance();

            // Verifier bound to the Downloads directory; both the unkeyed and the trackable
            // downloader receive this one.
            container.Register<IRemoteResourceVerifier, RemoteResourceVerifier>()
                .WithResolveNamedParameter(typeof(IDirectory), Downloads)
                .Keyed(Downloads)
                .SingleInstance();

            // A second verifier instance bound to the Packages directory. Only the bundles
            // initializer is bound to it, so verification of installed packages and of downloads
            // stays separate.
            container.Register<IRemoteResourceVerifier, RemoteResourceVerifier>()
                .WithResolveNamedParameter(typeof(IDirectory), Packages)
                .Keyed(Packages)
                .SingleInstance();

            //RemoteResourceBundleRepository
            container.Register<RemoteResourceBundleRepository<string, Remote.Models.RemoteResourcePackage>>()
                .SingleInstance();

            // No lifetime is specified, so this uses the container's default rather than a shared
            // single instance.
            container.Register<IRemoteResourceInitializeSettings, RemoteResourceInitializeSettings>();

            // Initializes bundles against the Packages-keyed verifier, i.e. against installed
            // packages rather than pending downloads.
            container.Register<IRemoteResourceBundlesInitializer, RemoteResourceBundlesInitializer>()
                .WithResolveNamedParameter(typeof(IRemoteResourceVerifier), Packages);

            // RemoteResourceContentRegistrar
            container.Register<IRemoteResourceContentRegistrar, RemoteResourceContentRegistrar>()
                .WithResolveNamedParameter(typeof(IDirectory), Packages)
                .WithThreadEnvironment(BB.Environment.Threads.Game)
                .SingleInstance();

            // RemoteResourceDownloadQueue
            container.Register<RemoteResourceDownloadQueue<string, Remote.Models.RemoteResourcePackage>>()
                .SingleInstance();

            // RemoteResourceDownloadQueueSettings
            container.RegisterInstance(new RemoteResourceDownloadQueueSettings
            {
                CancelDownloadsInLimitedMode = false
            });

            // TrackableBundles
            container.Register<TrackableBundles>()
                .SingleInstance();

            // IRemoteResourceDownloadQueue
            container.RegisterForDecorating<IRemoteResourceDownloadQueue>(c => new RemoteResourceDownloadQueue(
                    c.ResolveKeyed<RemoteResourceDownloadQueue<string, Remote.Models.RemoteResourcePackage>>(TrackableRemoteResources),
                    c.Resolve<RemoteResourceDownloadQueue<string, Remote.Models.RemoteResourcePackage>>(),
                    c.Resolve<ThreadWithContext>(),
                    c.Resolve<TrackableBundles>(),
                    c.Resolve<RemoteResourceBundleRepository<string, Remote.Models.RemoteResourcePackage>>()))
                .SingleInstance();

            // Wraps the facade registered above, which combines the trackable and default queues.
            // This and the following decorators each receive the trackable keyed queue explicitly,
            // because an unkeyed resolve would return the default queue.
            container.RegisterDecorator<IRemoteResourceDownloadQueue, RemoteResourceDownloadQueueLoggerDecorator>()
                .WithResolveNamedParameter(typeof(RemoteResourceDownloadQueue<string, Remote.Models.RemoteResourcePackage>), TrackableRemoteResources);

            // Synchronizing decorator, bound to the trackable queue like the logger decorator.
            container.RegisterDecorator<IRemoteResourceDownloadQueue, Remote.Update.Decorators.RemoteResourceDownloadQueueSynchronizedDecorator>()
                .WithResolveNamedParameter(typeof(RemoteResourceDownloadQueue<string, Remote.Models.RemoteResourcePackage>), TrackableRemoteResources);

            // Statistics decorator, also bound to the trackable queue.
            container.RegisterDecorator<IRemoteResourceDownloadQueue, RemoteResourceDownloadQueueStatisticsDecorator>()
                .WithResolveNamedParameter(typeof(RemoteResourceDownloadQueue<string, Remote.Models.RemoteResourcePackage>), TrackableRemoteResources);
            //IRemoteResourceDownloaderStatisticsSettings
            container.Register<IRemoteResourceDownloaderStatisticsSettings, RemoteResourceDownloaderStatisticsSettings>()
                .SingleInstance();

            // RemoteResourceMapProvider
            container.Register<IObjectSerializer, RemoteResourceMapBinarySerializer>().Keyed("RemoteResourceMapBinarySerializer");
            // Writes directly into the RemoteResources directory using the map serializer. The
            // bundles and check-package-file storages share this directory and are kept apart only
            // by key and serializer.
            container.Register<IKeyValueStorage, DirectFilePerKeyValueStorage>()
                .WithResolveNamedParameter(typeof(IDirectory), RemoteResources)
                .WithResolveNamedParameter(typeof(IObjectSerializer), "RemoteResourceMapBinarySerializer")
                .Keyed(RemoteResources);

            // Reads the resource map through the RemoteResources-keyed storage.
            container.Register<RemoteResourceMapCacheProvider>()
                .WithResolveNamedParameter(typeof(IKeyValueStorage), RemoteResources)
                .SingleInstance();


            // RemoteResourceMapCache
            container.Register<IRemoteResourceMapCache, BinaryFileRemoteResourceMapCache>()
                .SingleInstance();

            // RemoteResourceBundlesCache
            container.Register<IKeyValueStorage, DirectFilePerKeyValueStorage>()
                .WithResolveNamedParameter(typeof(IDirectory), RemoteResources)
                .WithResolveNamedParameter(typeof(IObjectSerializer), "RemoteResourcePackagesListBinarySerializer").Keyed(BundlesStorage);

            // Bound to the BundlesStorage-keyed storage, which uses the package-list serializer in
            // the RemoteResources directory.
            container.Register<RemoteResourceBundlesCacheProvider>().WithResolveNamedParameter(typeof(IKeyValueStorage), BundlesStorage);
            // The PropertyProvider constructor argument is filled with the resolved bundles cache
            // provider.
            container.Register<IRemoteResourcePackagesCache, RemoteResourcePackagesCache>()
                .WithParameter(new CustomParameter(typeof(PropertyProvider), c => c.Resolve<RemoteResourceBundlesCacheProvider>()));
            // Registered without a lifetime, like the packages cache, so each consumer may get its
            // own instance.
            container.Register<IRemoteResourceBundlesCache, BinaryFileRemoteResourceBundlesCache>();

            // No serializer is bound here, unlike the other key-value storages, so the storage
            // uses whatever default its constructor resolves.
            container.Register<IKeyValueStorage, DirectFilePerKeyValueStorage>()
                .WithResolveNamedParameter(typeof(IDirectory), RemoteResources)
                .Keyed(CheckPackageFileSettings);

            // Keyed single instance over the CheckPackageFileSettings storage; the
            // check-package-file settings below take this keyed instance.
            container.Register<ApplicationSetttingsProvider>()
                .WithResolveNamedParameter(typeof(IKeyValueStorage), CheckPackageFileSettings)
                .SingleInstance()
                .Keyed(CheckPackageFileSettings);

            // Completes the chain storage, then settings provider, then these settings, all under
            // one key.
            container.Register<ICheckPackageFileSettings, Remote.CheckPackageFileSettings>()
                .WithResolveNamedParameter(typeof(ApplicationSetttingsProvider), CheckPackageFileSettings)
                .SingleInstance();

            // RemoteResourceConfigurationSettings
            container.Register<IRemoteResourceConfigurationSettings, BinaryRemoteResourceConfigurationSettings>();

            // RemoteResourceConfigurationProvider
            container.RegisterForDecorating<IRemoteResourceConfigurationProvider, RemoteResourceConfigurationProvider>()
                .WithResolveNamedParameter(typeof(IObjectSerializer), "RemoteResourceMapBinarySerializer");

            // RemoteResourceInitializationCommands
            container.Register<IRemoteResourceConfigurationInitializer, RemoteResourceConfigurationInitializer>();

            // RemoteResourceInitializationCommands
            container.Register<ICleanDownloadsDirectoryCommand, CleanDownloadsDirectoryCommand>()
                .WithResolveNamedParameter(typeof(IDirectory), Downloads);

            // RemoteResourceInitializationCommands
            container.Register<IRemoteResourceConfigurationCommand, RemoteResourceConfigurationCommand>();
            // Single instance, so the configuration status is shared by the transient initializer
            // and command instances registered above.
            container.Register<IRemoteResourceConfigurationStatus, RemoteResourceConfigurationStatus>()
                .SingleInstance();

            // RemoteResourceBundleBuilder
            container.Register<RemoteResourceBundleBuilder>();

            // RemoteResourcePackageMover
            container.Register<IRemoteResourcePackageMover, RemoteResourcePackageMover>()
                .WithResolveNamedParameter(typeof(IDirectory), RemoteResources);
            #endregion

            #region Managers & Workers

            // RemoteResourceManager
            container.Register<RemoteResourceManager>()
                .As<IRemoteResourceManager>()
                .As<IAuthScopeInitializer>()
                .SingleInstance();

            // One counter for the whole container, while the download command below is created per
            // lifetime scope.
            container.Register<IRemoteResourceDownloadsCounter, RemoteResourceDownloadsCounter>()
                .SingleInstance();
            // A new command per lifetime scope; commands resolved in the same scope share one
            // instance.
            container.Register<IDownloadRemoteResourceCommand, DownloadRemoteResourceCommand>()
               .InstancePerLifetimeScope();

            #endregion

            #region Others

            // Default lifetime, no thread binding.
            container.Register<IQuestMainImageFactory, QuestMainImageFactory>();

            // Bound to the game thread environment and shared within a lifetime scope.
            container.Register<ICreateResourceCommand, CreateResourceCommand>()
                .WithThreadEnvironment(BB.Environment.Threads.Game)
                .InstancePerLifetimeScope();

            // Also bound to the game thread, but registered without a lifetime, unlike the
            // required resource command.
            container.Register<ICreateOptionalResourceCommand, CreateOptionalResourceCommand>()
                .WithThreadEnvironment(BB.Environment.Threads.Game);

            // Same thread binding as the optional command.
            container.Register<ICreatePriorityOptionalResourceCommand, CreatePriorityOptionalResourceCommand>()
                .WithThreadEnvironment(BB.Environment.Threads.Game);

            // ExternallyOwned: the container does not dispose these views, so whoever resolves one
            // is responsible for disposing it.
            container.Register<RemoteResourceContentView>()
                .ExternallyOwned();

            // One bundle generator rule is registered here, for the city case.
            container.Register<IRemoteResourceBundleGeneratorRule, CityRemoteResourceBundleGeneratorRule>();
            // Generator, URI resolver and bundle id generator are transient and carry no keyed
            // bindings.
            container.Register<IRemoteResourceBundleGenerator, RemoteResourceBundleGenerator>();
            container.Register<IRemoteResourceUriResolver, RemoteResourceUriResolver>();
            container.Register<IRemoteResourceBundleIdGenerator, RemoteResourceBundleIdGenerator>();

            // Shared within a lifetime scope, like the preload command below.
            container.Register<IPreloadResources, PreloadResources>()
               .InstancePerLifetimeScope();

            // Scoped together with the preload service, so a command and the service it uses come
            // from the same scope.
            container.Register<IPreloadResourcesCommand, PreloadResourcesCommand>()
               .InstancePerLifetimeScope();

            // Initial downloads use one instance for the container's lifetime.
            container.Register<IDownloadInitialResourcesTask, DownloadInitialResourcesTask>()
                .SingleInstance();

            // One instance per lifetime scope tagged "Authenticated"; it can only be resolved
            // inside such a scope.
            container.Register<IDownloadLoginResourcesTask, DownloadLoginResourcesTask>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // Packages
            container.Register<IPackageListRegistry, PackageListRegistry>()
                .WithParameter(new TypedParameter(typeof(Type), typeof(global::Packages.PackageList)))
                .SingleInstance();

            // The path resolver rule works from the package list registry, which is given
            // typeof(Packages.PackageList) as its Type argument.
            container.Register<IPackagePathResolverRule, FromPackageListPackagePathResolverRule>()
                .SingleInstance();

            // Resolver and validator are transient.
            container.Register<IPackagePathResolver, PackagePathResolver>();
            container.Register<IPackageValidator, PackageValidator>();
            #endregion

            #region Update

            // Uses the same map serializer as the map storage and the configuration provider, so
            // downloaded configurations and the cached map are read with one format.
            container.Register<IRemoteResourceConfigurationDownloader, RemoteResourceConfigurationDownloader>()
                .WithResolveNamedParameter(typeof(IObjectSerializer), "RemoteResourceMapBinarySerializer");


            // Default lifetime; the reports repository below is the shared store.
            container.Register<IRemoteResourceUpdateSettings, RemoteResourceUpdateSettings>();
            // Single instance, so every consumer reads and writes the same reports.
            container.Register<IRemoteResourceReportsRepository, RemoteResourceReportsRepository>()
                .SingleInstance();

            // Created per lifetime scope and wrapped by the statistics decorator on the next line.
            container.RegisterForDecorating<IRemoteResourceDownloader, RemoteResourceDownloader>()
                .InstancePerLifetimeScope();

            // Adds download statistics around every IRemoteResourceDownloader resolved from the
            // container.
            container.RegisterDecorator<IRemoteResourceDownloader, Remote.Statistics.RemoteResourceDownloaderStatisticsDecorator>();


            // RemoteResourceDownloadErrorHandler
            container.Register<IRemoteResourceDownloadErrorHandler, RemoteResourceDownloadErrorHandler>()
                .WithCoreThreadEnvironment(BB.Environment.Threads.Game)
                .SingleInstance();

            // RemoteResourceSynchronizationContext
            container.Register<IRemoteResourceSynchronizationContext, Remote.Update.RemoteResourceSynchronizationContext>()
                .SingleInstance();

            // RemoteResourceUsageManager
            container.Register<IRemoteResourceUsageManager, Remote.Update.RemoteResourceUsageManager>()
                .SingleInstance();

            // RemoteResourceUpdateLoggerWrapper
            container.Register<IRemoteResourceUpdateLoggerWrapper, Remote.Update.RemoteResourceUpdateLoggerWrapper>()
                .SingleInstance();

            // RemoteResourceSilentConfigurationDownloader
            container.Register<IRemoteResourceSilentConfigurationDownloader, RemoteResourceSilentConfigurationDownloader>();

            // RemoteResourceUpdater
            container.Register<IRemoteResourceUpdater, RemoteResourceUpdater>()
                .SingleInstance();

            // RemoteResourceErrorHandler
            container.Register<IRemoteResourceErrorHandler, RemoteResourceErrorHandler>()
                .SingleInstance();


            // RemoteResourceUpdatePollingService
            container.Register<IRemoteResourceUpdatePollingService, RemoteResourceUpdatePollingService>()
                .SingleInstance();

            // RemoteResourceErrorMonitor
            container.Register<IAuthScopeInitializer, RemoteResourceErrorMonitor>()
                .WithCoreThreadEnvironment(BB.Environment.Threads.Game)
                .SingleInstance();


            // RemoteResourceComparer
            container.Register<IRemoteResourceComparerRule, RemoteResourceDefaultVersionComparerRule>();
            // Second comparer rule for the same interface; the built-in and default-version rules
            // are both registered.
            container.Register<IRemoteResourceComparerRule, RemoteResourceBuiltinComparerRule>();

            // The bundle comparer is registered so that decorators can be applied to it.
            container.RegisterForDecorating<IRemoteResourceBundleComparer, RemoteResourceBundleComparer>();

            // RemoteResourceChangeProcessor
            container.Register<IRemoteResourceChangeProcessor, RemoteResourceChangeProcessor>();
            // The scheduler runs in the game thread's core environment and is shared, so every
            // caller schedules into one instance.
            container.Register<IRemoteResourceOperationScheduler, Remote.Update.RemoteResourceOperationScheduler>()
                .WithCoreThreadEnvironment(BB.Environment.Threads.Game)
                .SingleInstance();

            // RemoteResourceContentRegistrar
            container.Register<IRemoteResourceSafeContentRegistrar, RemoteResourceSafeContentRegistrar>();

            // UiFactory
            container.RegisterDecorator<IUiFactory, Remote.Update.Decorators.UiFactorySynchronizedDecorator>();

            #endregion

            #region Lazy Loading

            // Transient settings for the lazy loader.
            container.Register<ILazyAssetsLoadingSettings, LazyAssetsLoadingSettings>();

            // Takes the IFramePulse registered under the "FramePulse" key, and lives once per
            // "Authenticated" scope.
            container.Register<ILazyAssetsLoader, LazyAssetsLoader>()
                .WithParameter(new ResolvedParameter(typeof(IFramePulse), "FramePulse"))
                .InstancePerMatchingLifetimeScope("Authenticated");

            // One dispatcher instance serves both interfaces, so events dispatched through one
            // interface reach listeners that registered through the other.
            container.Register<RemoteResourceDownloadQueueEventDispatcher>()
                .As<IRemoteResourceDownloadQueueEventNotifier>()
                .As<IRemoteResourceDownloadQueueEventDispatcher>()
                .SingleInstance();


            // Another decorator on the download queue facade; like the others it gets the
            // trackable keyed queue explicitly.
            container.RegisterDecorator<IRemoteResourceDownloadQueue, RemoteResourceDownloadQueueEventDispatcherProxy>()
                .WithResolveNamedParameter(typeof(RemoteResourceDownloadQueue<string, Remote.Models.RemoteResourcePackage>), TrackableRemoteResources);
            #endregion

            #region Lazy Loading External Assets

            // Transient settings for the external assets preloader.
            container.Register<IExternalAssetsPreloaderSettings, ExternalAssetsPreloaderSettings>();

            // Uses the same "FramePulse" key as the lazy assets loader.
            container.Register<IExternalAssetsLazyLoader, ExternalAssetsLazyLoader>()
                .WithParameter(new ResolvedParameter(typeof(IFramePulse), "FramePulse"));

            // Registered as one more IAuthScopeInitializer, next to the resource manager and the
            // error monitor, and created per "Authenticated" scope.
            container.Register<IAuthScopeInitializer, ExternalAssetsPreloader>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            #endregion

            #region Extract Defaults
            // DefaultAssetsStorage
            container.RegisterDelegate<IFileStorage>(CreateDefaultAssetStorage).Keyed(DefaultAssetStorage).ExternallyOwned();

            // PrepackageStorage
            container.Register<IDefaultResourceMapReader, DefaultResourceMapReader>()
                .WithResolveNamedParameter(typeof(Func<IFileStorage>), DefaultAssetStorage);

            // DefaultResourceProvider
            container.Register<IDefaultResourceMapProvider, DefaultResourceMapProvider>()
                .SingleInstance();

            // ExtractDefaultResourcesCommand
            container.Register<IExtractDefaultResourcesCommand, ExtractDefaultResourcesCommand>()
                .WithResolveNamedParameter(typeof(Func<IFileStorage>), DefaultAssetStorage);

            // Transient, with no keyed bindings.
            container.Register<IDefaultResourceSettingsInitializer, DefaultResourceSettingsInitializer>();

            // DefaultResourceUnpacker
            container.Register<IDefaultResourceExtractor, DefaultResourceExtractor>()
                .WithResolveNamedParameter(typeof(IDirectory), Packages);

            // Keyed factory for the package directory storage; the default resource registrar
            // takes it as Func<IFileStorage>. ExternallyOwned means the container never disposes
            // these storages, so the code that obtains one owns it.
            container.RegisterDelegate<IFileStorage>(CreatePackagesStorage).Keyed(PackageStorage).ExternallyOwned();

            #endregion

            // DefaultResourceRegistrar
            container.Register<IDefaultResourceRegistrar, DefaultResourceRegistrar>()
                .WithResolveNamedParameter(typeof(Func<IFileStorage>), PackageStorage);
        }

        /// <summary>
        /// Roots a FileStorage at the Packages-keyed directory path,
        /// Cache/RemoteResources/Packages. That is the directory the default resource extractor is
        /// bound to, so the registrar sees what the extractor writes.
        /// </summary>
        private static IFileStorage CreatePackagesStorage(IContainer container)
        {
            return new FileStorage(container.ResolveKeyed<IDirectory>(Packages).Path);
        }

        /// <summary>
        /// Opens "package.zip" from the platform asset storage as a ZipStorage. The default map
        /// reader and the extract command both take this factory through the DefaultAssetStorage
        /// key.
        /// </summary>
        private static IFileStorage CreateDefaultAssetStorage(IContainer container)
        {
            return new ZipStorage(container.Resolve<IPlatform>().FileSystem.AssetStorage.CreateZipArchive("package.zip", false), string.Empty);
        }
    }
}
