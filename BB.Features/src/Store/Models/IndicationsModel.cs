/*
 * Holds a tab's discount indication: the indication type text, whether the tab ribbon and the
 * countdown timer are shown, and when the timer ends. Validity depends only on the timer.
 */
using System;

namespace BB.Features.Store.Models
{
    public class IndicationsModel
    {
        public IndicationsModel(
            string type,
            bool showTabRibbon,
            bool showTimer,
            DateTime timerEndTime)
        {
            IndicationType = type;
            ShowTabRibbon = showTabRibbon;
            ShowTimer = showTimer;
            TimerEndTime = timerEndTime;
        }

        /// <summary>
        /// A model without a timer is always valid. A model with a timer is valid until
        /// TimerEndTime falls before Time.Now, so IsValid is always the inverse of IsExpired.
        /// </summary>
        public bool IsValid => !ShowTimer || !IsExpired;
        public bool IsExpired => ShowTimer && TimerEndTime < Time.Now;
        
        public readonly string IndicationType;
        public readonly bool ShowTabRibbon;
        public readonly bool ShowTimer;
        public readonly DateTime TimerEndTime;

        /// <summary>
        /// Shared placeholder with no timer, so it is always valid and never expired.
        /// </summary>
        public static readonly IndicationsModel Empty = new IndicationsModel(string.Empty, false, false, Time.UndefinedTime);
    }
}
