/*
 * Turns the cached static-data JSON string into a StaticDataDto wrapped in an operation result.
 * Null or empty input and JSON parse failures are both reported to the error handler under code
 * 109000, and each returns a result built without a value. Success wraps the parsed object.
 */
using BB.Features.Communication.StaticData.Model;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.ErrorHandling;
using Core;
using Newtonsoft.Json;

namespace BB.Features.StaticDataCache.CacheDeserializer
{
	internal class StaticDataCacheDeserializer : IStaticDataCacheDeserializer
	{
		private const string CachedStaticDataIsEmpty = "Static data cache is empty";
		private const string DeserializeErrorMessage = "Error appeared during deserializing cashed static data.";
		private const int StaticDataCacheErrorCode = 109000;
		
		private readonly IErrorHandler _errorHandler;

		public StaticDataCacheDeserializer(IErrorHandler errorHandler)
		{
			_errorHandler = errorHandler;
		}

		public IOperationResult<StaticDataDto> Deserialize(string cachedData)
		{
			if (string.IsNullOrEmpty(cachedData))
			{
				_errorHandler.Handle(new ReportableError(StaticDataCacheErrorCode, CachedStaticDataIsEmpty, null));
				return new OperationResult<StaticDataDto>();
			}

			StaticDataDto data;
			// Only JsonException is caught here; any other exception from the parser propagates to
			// the caller without being reported.
			try
			{
				data = JsonConvert.DeserializeObject<StaticDataDto>(cachedData);
			}
			catch (JsonException exception)
			{
                _errorHandler.Handle(new ReportableError(StaticDataCacheErrorCode, DeserializeErrorMessage, exception));
				return new OperationResult<StaticDataDto>();
			}
			return new OperationResult<StaticDataDto>(data);
		}
	}
}
