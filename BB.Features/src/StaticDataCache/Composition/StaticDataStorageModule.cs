/*
 * Registers the static-data cache services in the container. Two key-value storages are built over
 * the same "StaticData" cache subdirectory: one under StaticDataStorageKey with its default
 * serializer, and one under BinaryStaticDataKeyValueStorageKey that uses BinaryDataSerializer.
 * StaticDataStorage receives both storages, text first and binary second. The updater, polling,
 * verification and version-repository services are registered alongside, and the static-data
 * provider implementation is chosen by a dynamic-config flag.
 */
using BB.Features.Composition.Infra;
using BB.Features.Settings;
using BB.Features.StaticDataCache;
using BB.Features.StaticDataCache.CacheDeserializer;
using BB.Features.StaticDataCache.Update;
using Core.Settings;
using Core.Storage;
using DynamicConfig;
using Ioc;

namespace BB.Features.StaticDataCache.Composition
{
	internal class StaticDataStorageModule : ICompositionModule
	{
		private const string FolderName = "StaticData";
		private const string StaticDataStorageKey = "StaticDataServiceKey";
		private const string BinaryStaticDataKeyValueStorageKey = "BinaryStaticDataKeyValueStorageKey";

		public void Load(ContainerBuilder container)
		{
			// The keyed directory is the single place both storages resolve their folder from.
			container.RegisterDelegate<IDirectory>(r => r.Resolve<BB.Assets.Directories>().Cache.Subdirectory(FolderName))
				.Keyed(StaticDataStorageKey);
			container.Register<IKeyValueStorage, DirectFilePerKeyValueStorage>()
				.WithResolveNamedParameter(typeof(IDirectory),
					StaticDataStorageKey)
				.Keyed(StaticDataStorageKey);

			container.Register<IObjectSerializer, BinaryDataSerializer>().Keyed(BinaryStaticDataKeyValueStorageKey);
			// This storage shares the directory with the text storage, so the two must use
			// distinct key names; StaticDataStorage keeps them apart by using "BinaryData" here
			// and different names for the text entries.
			container.Register<IKeyValueStorage, DirectFilePerKeyValueStorage>()
				.WithResolveNamedParameter(typeof(IObjectSerializer),
					BinaryStaticDataKeyValueStorageKey)
				.WithResolveNamedParameter(typeof(IDirectory), StaticDataStorageKey)
				.Keyed(BinaryStaticDataKeyValueStorageKey);

			// The constructor argument order matters: the first storage receives the text entries
			// and the second the binary payload.
			container.RegisterDelegate(r => 
				new StaticDataStorage(r.ResolveKeyed<IKeyValueStorage>(StaticDataStorageKey), 
											r.ResolveKeyed<IKeyValueStorage>(BinaryStaticDataKeyValueStorageKey)))
				.As<IStaticDataStorage>();
			
			// Its IValidator dependency is resolved under the StaticDataStorageKey name.
			container.Register<StaticDataFacade>()
				.As<IStaticDataFacade>()
				.AsSelf()
				.WithResolveNamedParameter(typeof(BB.Features.Communication.Common.IValidator),
					StaticDataStorageKey);
			
			container.Register<IStaticDataCacheDeserializer, StaticDataCacheDeserializer>();
			container.RegisterForDecorating<IStaticDataStorageFacade, StaticDataStorageFacade>();
			container.Register<IStaticDataHashProvider, StaticDataHashProvider>();

			container.Register<IStaticDataUpdateSettings, StaticDataUpdateSettings>();
			container.Register<IStaticDataUpdater, StaticDataUpdater>();
			// The polling service is exposed only as an IAuthScopeInitializer. Its constructor is
			// what starts polling, so creating it is enough.
			container.Register<IAuthScopeInitializer, StaticDataPollingService>();
			container.Register<IStaticDataVerifyCommand, StaticDataVerifyCommand>();
			// A single instance is shared, so every consumer reads and writes the same in-memory
			// version.
			container.Register<IStaticDataVersionRepository, StaticDataVersionRepository>()
				.SingleInstance();

			// The flag "static_data_cdn:enabled" selects between the CDN provider and the
			// game-server provider.
			container.RegisterBasedOnCondition<IStaticDataProvider,
				StaticDataCdnProvider,
				StaticDataGameServerProvider>(
				c => c.Resolve<IDynamicConfig>().Get<bool>("static_data_cdn:enabled"));
		}
	}
}
