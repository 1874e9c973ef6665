/*
 * Persists static-data cache entries under fixed keys in two key-value stores. The version,
 * last-modified value, JSON payload and binary-format hash go to the text store as strings. The
 * binary payload goes to the binary store under BinaryData. Each load goes through TryGet and
 * returns an empty string, or default(T) for the binary payload, when the key is missing. Every
 * load and save is logged.
 */
using System.Linq;
using Core.Settings;
using Core.Storage;
using XLog;

namespace BB.Features.StaticDataCache
{
	public class StaticDataStorage : IStaticDataStorage
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(StaticDataStorage));

		private const string VersionKey = "Version";
		private const string LastModifiedKey = "LastModified";
		private const string DataKey = "Data";
		private const string BinaryDataKey = "BinaryData";
		private const string BinaryFormatHashKey = "BinaryFormatHash";

		private readonly IKeyValueStorage _storage;
		private readonly IKeyValueStorage _binaryStorage;

		public StaticDataStorage(IKeyValueStorage storage,
			IKeyValueStorage binaryStorage)
		{
			_storage = storage;
			_binaryStorage = binaryStorage;
		}

		public string LoadVersion()
		{
			var staticDataCacheVersion = GetValueOrDefault(VersionKey, string.Empty, _storage);
			Log.Info("Version is loaded from cache");
			return staticDataCacheVersion;
		}

		public string LoadData()
		{
			var lastFetchedData = GetValueOrDefault(DataKey, string.Empty, _storage);
			Log.Info("Data is loaded from cache");
			return lastFetchedData;
		}

		public T LoadBinaryData<T>()
		{
			// For a reference type T, a missing entry yields null; the facade treats that as a
			// failed load.
			var lastFetchedBinaryData = GetValueOrDefault(BinaryDataKey, default(T), _binaryStorage);
			Log.Info("Binary data is loaded from cache");
			return lastFetchedBinaryData;
		}

		public string LoadLastModified()
		{
			var lastFetchedLastModified = GetValueOrDefault(LastModifiedKey, string.Empty, _storage);
			Log.Info("LastModified is loaded from cache");
			return lastFetchedLastModified;
		}

		public string LoadBinaryFormatHash()
		{
			var lastFetchedBinaryFormatHash = GetValueOrDefault(BinaryFormatHashKey, string.Empty, _storage);
			Log.Info("BinaryFormatHash is loaded from cache");
			return lastFetchedBinaryFormatHash;
		}

		public void SaveVersion(string version)
		{
			_storage.Put(VersionKey, version);
			Log.Info("Version is saved to cache");
		}

		public void SaveData(string data)
		{
			_storage.Put(DataKey, data);
			Log.Info("Data is saved to cache");
		}

		public void SaveBinaryData<T>(T staticData)
		{
			_binaryStorage.Put(BinaryDataKey, staticData);
			Log.Info("Binary data is saved to cache");
		}

		public void SaveLastModified(string lastModified)
		{
			_storage.Put(LastModifiedKey, lastModified);
			Log.Info("LastModified is saved to cache");
		}

		public void SaveBinaryFormatHash(string hash)
		{
			_storage.Put(BinaryFormatHashKey, hash);
			Log.Info("BinaryFormatHash is saved to cache");
		}

		/// <summary>
		/// Checks for the binary payload by listing every key in the binary store.
		/// </summary>
		public bool BinaryFileExists()
		{
			return _binaryStorage.GetAllKeys().Contains(BinaryDataKey);
		}

		public void RemoveBinaryData()
		{
			_binaryStorage.Remove(BinaryDataKey);
		}

		public void RemoveData()
		{
			_storage.Remove(DataKey);
		}

		/// <summary>
		/// Falls back to the supplied default whenever TryGet reports the key as absent.
		/// </summary>
		private T GetValueOrDefault<T>(string key, T defaultValue, IKeyValueStorage storage) =>
			storage.TryGet(key, out T value) ? value : defaultValue;
	}
}
