using System;
using System.Collections.Generic;
using System.Globalization;

namespace BB.Crashes.Metadata
{
    /// <summary>
    /// Base class for per-platform providers. Each Get method fills a new object through a virtual
    /// Populate hook.
    /// </summary>
    public abstract class CrashMetadataProvider
    {
        private readonly ICrashHandlerUtils _crashHandlerUtils;

        protected CrashMetadataProvider(ICrashHandlerUtils crashHandlerUtils)
        {
            _crashHandlerUtils = crashHandlerUtils;
        }

        /// <summary>
        /// Stays false unless a platform provider overrides it.
        /// </summary>
        public virtual bool HasPendingNativeCrashes => false;

        /// <summary>
        /// Applicable for HUP-C++ crashes
        /// </summary>
        public CrashDetailsMetadata GetDetailsMetadata()
        {
            var metadata = new CrashDetailsMetadata();
            PopulateDetailsMetadata(metadata);
            return metadata;
        }

        /// <summary>
        /// Applicable for HUP-C++ crashes
        /// </summary>
        public CrashDeviceMetadata GetDeviceMetadata()
        {
            var metadata = new CrashDeviceMetadata();
            PopulateDeviceMetadata(metadata);
            return metadata;
        }

        /// <summary>
        /// Applicable for HUP-C++ crashes
        /// </summary>
        public CrashExceptionMetadata GetExceptionMetadata(Exception exception)
        {
            // Inner exceptions are walked recursively. An AggregateException contributes all of
            // its inner exceptions and is not followed through InnerException.
            var metadata = new CrashExceptionMetadata();
            PopulateExceptionMetadata(metadata, exception);

            var aggregateException = exception as AggregateException;
            var innerExceptions = new List<CrashExceptionMetadata>();

            if (aggregateException?.InnerExceptions != null)
            {
                foreach (var innerExceptionInAggregateExceptions in aggregateException.InnerExceptions)
                {
                    innerExceptions.Add(GetExceptionMetadata(innerExceptionInAggregateExceptions));
                }
            }
            else if (exception.InnerException != null)
            {
                innerExceptions.Add(GetExceptionMetadata(exception.InnerException));
            }

            // Always set, even to an empty list, so the serialized tree has a uniform shape.
            metadata.InnerExceptions = innerExceptions;

            return metadata;
        }

        /// <summary>
        /// Returning false is meant to let a subclass hold back a report; the base implementation
        /// always returns true.
        /// </summary>
        public bool OnReportSending(CrashMetadata metadata)
        {
            return ModifyBeforeSending(metadata);
        }

        /// <summary>
        /// For C# context, it would be better for SDK to extract these details like <c>bundleIdentifier</c>
        /// and have a single pattern of usage. So pure C# devs would need to set related properties in favor of SDK.
        /// </summary>
        protected virtual void PopulateDetailsMetadata(CrashDetailsMetadata metadata)
        {
            var currentTime = Time.Now;
            metadata.CrashTime = currentTime;
            // The current time is reused as a fallback so that launch time is never later than
            // crash time.
            metadata.AppLaunchTime = GetAppStartTimeOrDefault(currentTime);
            metadata.UserId = _crashHandlerUtils.GetLastUserId();
        }

        /// <summary>
        /// For C# context, it would be better for SDK to extract these details, and have a single pattern of usage.
        /// So pure C# devs would need to set related properties in favor of SDK.
        /// </summary>
        protected virtual void PopulateDeviceMetadata(CrashDeviceMetadata metadata)
        {
            metadata.Locale = CultureInfo.CurrentCulture.Name;
            metadata.TimeZoneOffsetMinutes = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;
        }

        protected virtual void PopulateExceptionMetadata(CrashExceptionMetadata metadata, Exception exception)
        {
            metadata.Type = exception.GetType().FullName;
            metadata.Message = exception.Message;
            metadata.StackTrace = exception.StackTrace;
        }

        protected virtual bool ModifyBeforeSending(CrashMetadata metadata)
        {
            return true;
        }

        /// <summary>
        /// Falls back to the given value when no start time was recorded, and converts a local time
        /// to UTC.
        /// </summary>
        private static DateTime GetAppStartTimeOrDefault(DateTime defaultValue)
        {
            var startTime = Time.AppStartTime;
            if (startTime == default(DateTime))
            {
                return defaultValue;
            }

            if (startTime.Kind != DateTimeKind.Utc)
            {
                return startTime.ToUniversalTime();
            }

            return startTime;
        }
    }
}
