/*
 * Sends Blitzy Fortune analytics: the elite unlock impression and click, each tagged with an
 * EliteSubscriptionSource, a fish click, and daily and fun fact impressions.
 */
using System.Collections.Generic;
using BB.Features.Subscriptions.Elite;

namespace BB.Features.BlitzyFortune.Communication
{
    internal interface IBlitzyFortuneAnalytics
    {
        void SendUnlockEliteImpression(EliteSubscriptionSource source);
        void SendUnlockEliteClicked(EliteSubscriptionSource source);

        void SendFishClicked();
        
        /// <summary>
        /// Takes the server instrumentation data as a read-only dictionary of string keys to object
        /// values.
        /// </summary>
        void SendDailyFactImpression(IReadOnlyDictionary<string, object> serverInstrumentationData);
        void SendFunFactImpression(IReadOnlyDictionary<string, object> serverInstrumentationData);
    }
}
