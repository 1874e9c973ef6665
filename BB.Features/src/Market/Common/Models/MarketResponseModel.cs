/*
 * Success-or-failure result with a status. Only one of the two payloads is readable: SuccessData
 * throws InvalidOperationException on a failure, FailedData throws on a success, and each message
 * names the status. The static factories set IsSuccess and fill the other payload with its
 * default. The one-parameter subclass fixes the failure payload to object and the status to
 * MarketResponseStatus.
 */
using System;

namespace BB.Features.Market.Common.Models
{
    internal class MarketResponseModel<TSuccessData, TFailedData, TStatus>
    {
        public readonly bool IsSuccess;
        public readonly TStatus Status;

        /// <summary>
        /// Only one of these two is meaningful; the other holds its type's default.
        /// </summary>
        private readonly TSuccessData _successData;
        private readonly TFailedData _failedData;

        protected MarketResponseModel(bool isSuccess, TSuccessData successData, TFailedData failedData, TStatus status)
        {
            IsSuccess = isSuccess;
            _successData = successData;
            _failedData = failedData;
            Status = status;
        }

        public TSuccessData SuccessData
        {
            get
            {
                if (!IsSuccess)
                    throw new InvalidOperationException($"Has no data. (status={Status})");

                return _successData;
            }
        }

        public TFailedData FailedData
        {
            get
            {
                if (IsSuccess)
                    throw new InvalidOperationException($"Has data. (status={Status})");

                return _failedData;
            }
        }

        /// <summary>
        /// The failure payload becomes default(TFailedData), which is null for reference types.
        /// </summary>
        public static MarketResponseModel<TSuccessData, TFailedData, TStatus> CreateSuccess(
            TSuccessData data,
            TStatus status
        )
        {
            return new MarketResponseModel<TSuccessData, TFailedData, TStatus>(true, data, default(TFailedData), status);
        }

        public static MarketResponseModel<TSuccessData, TFailedData, TStatus> CreateFail(
            TFailedData failedData,
            TStatus status
        )
        {
            return new MarketResponseModel<TSuccessData, TFailedData, TStatus>(false, default(TSuccessData), failedData, status);
        }
    }

    internal class MarketResponseModel<TSuccessData> : MarketResponseModel<TSuccessData, object, MarketResponseStatus>
    {
        protected MarketResponseModel(bool isSuccess, TSuccessData successData, object failedData, MarketResponseStatus status)
            : base(isSuccess, successData, failedData, status)
        {
        }

        /// <summary>
        /// Returns this subclass with status Success and a null failure payload.
        /// </summary>
        public static MarketResponseModel<TSuccessData> CreateSuccess(TSuccessData successData)
        {
            return new MarketResponseModel<TSuccessData>(true, successData, default(object), MarketResponseStatus.Success);
        }

        /// <summary>
        /// A failure here carries no payload, so FailedData on it returns null; the status is
        /// Failed.
        /// </summary>
        public static MarketResponseModel<TSuccessData> CreateFail()
        {
            return new MarketResponseModel<TSuccessData>(false, default(TSuccessData), default(object), MarketResponseStatus.Failed);
        }
    }
}
