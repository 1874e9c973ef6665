/*
 * Holds the age gate's configuration and its persisted state. The three SettingProperty fields
 * come from the application settings provider and persist between launches. The plain fields start
 * at built-in defaults and are replaced by any value the dynamic config supplies.
 * AgeGateController reads and writes the persisted fields, and the minimum age is what birth dates
 * are checked against.
 */
using System;
using System.Globalization;
using BB.Features.Settings;
using DynamicConfig;

namespace BB.Features.AgeGate
{
    public class AgeGateSettings
    {
        const string DefaultLockedOutMessage = "We're sorry. You do not meet the minimum age required to play Bingo Blitz";
        const string DefaultBanMessage ="Following two invalid submissions, your access has been blocked for a period of 4 hours";
        
        public readonly SettingProperty<bool> IsAccessGranted;
        public readonly SettingProperty<int> AgeValidationAttempts;
        public readonly SettingProperty<DateTime> LockoutStartDateTime;

        public readonly int MinimalAcceptableAge = 18;

        /// <summary>
        /// Stays false unless the dynamic config turns it on, so the gate is off by default.
        /// </summary>
        public readonly bool IsAgeGateEnabled;
        public readonly int ConsecutiveTries = 2;
        public readonly string LockedOutMessage = DefaultLockedOutMessage;
        public readonly string BanMessage = DefaultBanMessage;
        public readonly TimeSpan Timeout = new TimeSpan(4, 0, 0);

        public AgeGateSettings(ApplicationSetttingsProvider applicationSetttingsProvider, IDynamicConfig dynamicConfig)
        {
            AgeValidationAttempts = applicationSetttingsProvider.GetOrCreateProperty("AgeValidationAttempts", 0);
            IsAccessGranted = applicationSetttingsProvider.GetOrCreateProperty("IsAccessGranted", false);
            // Starts at a value far in the past, so no lockout is active until the controller
            // records one.
            LockoutStartDateTime = applicationSetttingsProvider.GetOrCreateProperty("LockoutStartDateTime", new DateTime(1, 1, 1));
            if (dynamicConfig.TryGet<int>("age_gate:min_age_years", out var minAge))
            {
                MinimalAcceptableAge = minAge;
            }
            if (dynamicConfig.TryGet<int>("age_gate:consecutive_tries", out var consecutiveTries))
            {
                ConsecutiveTries = consecutiveTries;
            }
            if (dynamicConfig.TryGet<bool>("age_gate:enabled", out var enabled))
            {
                IsAgeGateEnabled = enabled;
            }
            if (dynamicConfig.TryGet<string>("age_gate:timeout", out var timeout))
            {
                // The config string is days, hours and minutes separated by colons, so "00:04:00"
                // is four hours. A string in any other shape makes ParseExact throw a
                // FormatException.
                Timeout = TimeSpan.ParseExact(timeout, "dd\\:hh\\:mm", CultureInfo.InvariantCulture);
            }

            if (dynamicConfig.TryGet<string>("age_gate:age_validation_error_message", out var lockedOutMessage))
            {
                LockedOutMessage = lockedOutMessage;
            }
            
            if (dynamicConfig.TryGet<string>("age_gate:ban_message", out var banMessage))
            {
                BanMessage = banMessage;
            }
        }
    }
}
