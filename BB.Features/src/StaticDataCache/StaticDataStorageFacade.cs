/*
 * Stores and loads cached static data in either binary or JSON form, chosen by a dynamic-config
 * flag that is read once at construction. SaveData clears every cache entry first, then writes the
 * payload, then the version and last-modified values. LoadData reads the payload back in the
 * configured format and records the source in the ambient context. Any failed load clears the
 * cache and throws AppException. ValidateData, in binary mode only, clears the cache when the
 * stored format hash differs from the current protocol hash.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using BB.Features.Communication.Common;
using BB.Features.Communication.StaticData.Model;
using BB.Features.DeviceTypeMetrics;
using BB.Features.Settings;
using BB.Features.StaticDataCache.CacheDeserializer;
using BB.Utils;
using Core;
using Core.Cache;
using Core.Settings;
using Core.Utils;
using DynamicConfig;
using Ioc;
using XLog;

namespace BB.Features.StaticDataCache
{
	public class StaticDataStorageFacade : IStaticDataStorageFacade
	{
		private static readonly Logger Log = LogManager.Default.GetLogger("StaticDataFacade");

		private readonly IStaticDataStorage _staticDataStorage;
		private readonly IStaticDataCacheDeserializer _staticDataCacheDeserializer;
		private readonly AmbientContext _ambientContext;
		private readonly IResponsePayloadProvider _responsePayloadProvider;
		private readonly IOperationsPerformanceCollector _performanceCollector;
		private readonly IStaticDataHashProvider _hashProvider;
		/// <summary>
		/// Because this is fixed per instance, switching the flag relies on ValidateData to discard
		/// a cache written in the other format.
		/// </summary>
		private readonly bool _storeInBinaryFormat;

		public StaticDataStorageFacade(
			IStaticDataStorage staticDataStorage,
			IStaticDataCacheDeserializer staticDataCacheDeserializer,
			AmbientContext ambientContext,
			IResponsePayloadProvider responsePayloadProvider,
			IDynamicConfig dynamicConfig,
			IOperationsPerformanceCollector performanceCollector,
			IStaticDataHashProvider hashProvider)
		{
			_staticDataStorage = staticDataStorage;
			_staticDataCacheDeserializer = staticDataCacheDeserializer;
			_ambientContext = ambientContext;
			_responsePayloadProvider = responsePayloadProvider;
			_performanceCollector = performanceCollector;
			_hashProvider = hashProvider;
			_storeInBinaryFormat = dynamicConfig.Get<bool>("game:store_static_data_as_binary_format");
		}

		public string LoadVersion()
		{
			return _staticDataStorage.LoadVersion();
		}

		public string LoadLastModified()
		{
			return _staticDataStorage.LoadLastModified();
		}

		public StaticDataDto LoadData()
		{
			using (StopwatchHelper.Profile("Static Data loading from cache", msg => Log.Trace(msg)))
			{
				if (_storeInBinaryFormat)
				{
					// Only binary loads report their deserialization time to the performance
					// collector; JSON loads are profiled only by the outer stopwatch.
					using (MeasurementHelper.Measure(elapsed => _performanceCollector.CollectStaticDataDeserialized(elapsed.TotalMilliseconds)))
					{
						return LoadBinaryStaticData();
					}
				}
				
				return LoadJsonStaticData();
			}
		}

		public void SaveData(StaticDataResponse staticDataResponse, string response, string lastModified)
		{
			using (StopwatchHelper.Profile("Static Data saving", msg => Log.Trace(msg)))
			{
				// Clearing first means that a save interrupted part way leaves the version empty,
				// rather than an old version paired with a new payload.
				InvalidateCache();

				if (_storeInBinaryFormat)
				{
					_staticDataStorage.SaveBinaryData(staticDataResponse.payload);
					// The protocol hash is stored beside the binary payload so that ValidateData
					// can detect a payload written for a different DTO shape.
					_staticDataStorage.SaveBinaryFormatHash(_hashProvider.GetHash());
				}
				else
				{
					// The JSON path stores only the payload extracted from the raw response, not
					// the whole response text.
					_staticDataStorage.SaveData(_responsePayloadProvider.GetPayload(response));
				}

				_staticDataStorage.SaveVersion(staticDataResponse.version);
				_staticDataStorage.SaveLastModified(lastModified);
			}
		}

		public void ValidateData()
		{
			if (!_storeInBinaryFormat)
			{
				return;
			}

			var protocolHash = _hashProvider.GetHash();
			Log.Info($"protocolHash is {protocolHash}");
			var binaryFormatHash = _staticDataStorage.LoadBinaryFormatHash();

			// A missing hash also forces invalidation. This covers a cache written in JSON mode,
			// where no hash is saved, and a cache that was already invalidated.
			if (binaryFormatHash.IsNullOrEmpty() || !binaryFormatHash.Equals(protocolHash))
			{
				InvalidateCache();
			}
		}

		/// <summary>
		/// Text entries are overwritten with empty strings, and both payload forms are removed
		/// whichever format is active.
		/// </summary>
		private void InvalidateCache()
		{
			_staticDataStorage.SaveLastModified(string.Empty);
			_staticDataStorage.SaveVersion(string.Empty);
			_staticDataStorage.SaveBinaryFormatHash(string.Empty);
			_staticDataStorage.RemoveBinaryData();
			_staticDataStorage.RemoveData();
		}

		private StaticDataDto LoadJsonStaticData()
		{
			var cachedData = _staticDataCacheDeserializer.Deserialize(_staticDataStorage.LoadData());
			// IsCompleted is false both for an empty cache and for a parse error, since the
			// deserializer reports both the same way.
			if (!cachedData.IsCompleted)
			{
				InvalidateCache();
				throw new AppException("Static data load from json cache failed");
			}

			_ambientContext.SetStaticDataSource("source-cache");
			return cachedData.Result;
		}

		private StaticDataDto LoadBinaryStaticData()
		{
			try
			{
				var cachedData = _staticDataStorage.LoadBinaryData<StaticDataDto>();
				// A missing binary entry comes back as null, so this also catches a cache that was
				// never written or was removed.
				if (cachedData == null)
				{
					InvalidateCache();
					throw new AppException("Static data load from binary cache failed");
				}

				_ambientContext.SetStaticDataSource("source-binary-cache");
				return cachedData;
			}
			catch (Exception e) when (e is ArgumentNullException || e is SerializationException || e is SecurityException)
			{
				InvalidateCache();
				throw new AppException("Static data load from binary cache failed", e);
			}
		}
	}
}
