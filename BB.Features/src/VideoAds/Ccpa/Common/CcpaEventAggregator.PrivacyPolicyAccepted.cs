using System;

namespace BB.Features.VideoAds.Ccpa.Common
{
    /// <summary>
    /// Only this assembly can raise the event, because the invoke method is internal; subscribers
    /// outside the assembly can only listen.
    /// </summary>
    public partial class CcpaEventAggregator
    {
        public event Action PrivacyPolicyAcceptedChanged;
        
        internal void InvokePrivacyPolicyAcceptedChanged()
        {
            PrivacyPolicyAcceptedChanged?.Invoke();
        }
    }
}
