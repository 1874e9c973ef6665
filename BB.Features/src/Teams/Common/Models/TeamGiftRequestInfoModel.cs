/*
 * Gift request countdown that records when it was built and reports the time remaining from that
 * moment.
 */
using System;

namespace BB.Features.Teams.Common.Models
{
    public class TeamGiftRequestInfoModel
    {
        private readonly DateTime _responseTime;
        private readonly TimeSpan _countdown;
        public readonly int RequiredAmountOfHelp;

        public TeamGiftRequestInfoModel (TimeSpan countdown, int requiredAmountOfHelp)
        {
            // The construction time is the reference point for Timer, so the countdown is measured
            // from when this object is created.
            _responseTime = Time.Now;
            
            _countdown = countdown;
            RequiredAmountOfHelp = requiredAmountOfHelp;
        }

        /// <summary>
        /// Remaining time is the countdown minus the time elapsed since construction. For example,
        /// a 10 minute countdown read 3 minutes later gives 7 minutes; after expiry the value goes
        /// negative.
        /// </summary>
        public TimeSpan Timer => _countdown.Subtract(Time.Now.Subtract(_responseTime));
    }
}
