/*
 * Holds either a successful payload or failure data, together with a game status. Access is
 * guarded so only the side that matches HasData can be read. Instances come from the two static
 * factories: CreateSuccess sets status Success, and CreateFail takes any other status.
 */
using System;

namespace BB.Features.SaveUpGame.Common
{
    public class SaveUpDataModel<TData, TFailedData>
    {
        private readonly TData _data;
        private readonly TFailedData _failedData;

        public readonly bool HasData;
        public readonly SaveUpGameStatus GameStatus;

        protected SaveUpDataModel(TData data, bool hasData, TFailedData failedData, SaveUpGameStatus gameStatus)
        {
            _data = data;
            _failedData = failedData;
            HasData = hasData;
            GameStatus = gameStatus;
        }

        public TData Data
        {
            get
            {
                // Reading Data on a model made by CreateFail throws, and the message names the
                // stored status.
                if (HasData)
                {
                    return _data;
                }
                
                throw new InvalidOperationException($"Has no data. (status={GameStatus})");
            }
        }

        public TFailedData FailedData
        {
            get
            {
                // The same guard in reverse: FailedData is readable only when there is no data.
                if (!HasData)
                {
                    return _failedData;
                }

                throw new InvalidOperationException($"Has data. (status={GameStatus})");
            }
        }

        public static SaveUpDataModel<TData, TFailedData> CreateSuccess(TData data)
        {
            return new SaveUpDataModel<TData, TFailedData>(data, true, default, SaveUpGameStatus.Success);
        }

        public static SaveUpDataModel<TData, TFailedData> CreateFail(SaveUpGameStatus gameStatus, TFailedData failedData)
        {
            // Rejecting Success here keeps the factories consistent, so status Success always
            // comes with HasData true.
            if (gameStatus == SaveUpGameStatus.Success)
            {
                throw new NotSupportedException("Use CreateSuccess instead.");
            }

            return new SaveUpDataModel<TData, TFailedData>(default, false, failedData, gameStatus);
        }
    }
}
