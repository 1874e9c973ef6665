// Stand-in for the OneReward SDK binding (Com.Cie.*): with no network every request ends with a network error event, and no reward data is ever received.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Com.Cie.Events;

namespace Com.Cie
{
    public static class ErrorCodes
    {
        public const int NetworkError = 1;
        public const int NotInitialized = 2;

        public static string GetDescription(int errorCode)
        {
            switch (errorCode)
            {
                case NetworkError: return "Network error";
                case NotInitialized: return "OneReward is not initialized";
                default: return "Unknown error";
            }
        }
    }
}

namespace Com.Cie.Events
{
    public class Event : Java.Lang.Object
    {
        public Event(string type, object data = null, int errorCode = 0)
        {
            Type = type;
            Data = data;
            ErrorCode = errorCode;
        }

        public string Type { get; }
        public object Data { get; }
        public int ErrorCode { get; }
    }
}

namespace Com.Cie.One.Reward
{
    public class OneReward : Java.Lang.Object
    {
        public const string ErrorEvent = "OneRewardEvent.error";

        /// <summary>Null until a response arrives; none arrives on this host.</summary>
        public OneRewardResponseData OneRewardResponseData { get; private set; }

        public ExchangeRate ExchangeRate { get; } = new ExchangeRate();

        public virtual void DispatchEvent(Event e)
        {
        }

        public void Init(string baseUrl, string applicationKey, string userId, string sessionId, string currency, string platformId, string language)
        {
            FailLater(ErrorCodes.NetworkError);
        }

        public void RetrieveOneRewardData()
        {
            FailLater(ErrorCodes.NetworkError);
        }

        /// <summary>The popup shows the member's data; without any, it cannot open.</summary>
        public void OpenPopup(Activity activity, string deeplink)
        {
            throw new InvalidOperationException(ErrorCodes.GetDescription(ErrorCodes.NotInitialized));
        }

        public void ClosePopup()
        {
        }

        private void FailLater(int errorCode)
        {
            Task.Run(() => DispatchEvent(new Event(ErrorEvent, null, errorCode)));
        }
    }

    /// <summary>No exchange rate is known until data arrives, so every amount is worth nothing.</summary>
    public class ExchangeRate : Java.Lang.Object
    {
        public int GetRewardCreditsForAmount(float amount) => 0;

        public int GetStatusPointsForAmount(float amount) => 0;
    }

    public class OneRewardResponseData : Java.Lang.Object
    {
        public MemberStatus Status { get; set; }
        public StatusChange StatusChangeEvent { get; set; }
        public OneRewardConfig Config { get; set; }
    }

    public class MemberStatus : Java.Lang.Object
    {
        public int StatusId { get; set; }
        public long StatusPoints { get; set; }
        public string TrAccountId { get; set; }
    }

    public class StatusChange : Java.Lang.Object
    {
        public int PreviousStatusId { get; set; }
    }

    public class OneRewardConfig : Java.Lang.Object
    {
        public IList<StatusConfig> Statuses { get; set; } = new List<StatusConfig>();
    }

    public class StatusConfig : Java.Lang.Object
    {
        public int StatusId { get; set; }
        public long MinPoints { get; set; }
        public string StatusLabel { get; set; }
    }
}
