/*
 * Reads the GDPR switches from dynamic config once, at construction. It builds the consent service
 * URL by filling the {appKey}, {userId} and {sessionId} placeholders of a configured template.
 */
using DynamicConfig;

namespace BB.Features.Gdpr
{
    public class GdprSettings : IGdprSettings
    {
        private readonly string _serviceUrl;

        public GdprSettings(IDynamicConfig dynamicConfig)
        {
            Enabled = dynamicConfig.Get<bool>("gdpr:enabled");
            _serviceUrl = dynamicConfig.Get<string>("gdpr:service_url");
            Timeout = dynamicConfig.Get<int>("gdpr:timeout");
        }

        public bool Enabled { get; }

        /// <summary>
        /// Not loaded from config and starts false; CheckGdprCommand sets it.
        /// </summary>
        public virtual bool CheckWasPerformed { get; set; }

        public int Timeout { get; }

        public string ServiceUrl(string appKey, string userId, string sessionId)
        {
            // A template "consent/{appKey}/{userId}" with "a1" and "42" gives "consent/a1/42". The
            // values are inserted as given, with no encoding.
            return _serviceUrl.Replace("{appKey}", appKey).Replace("{userId}", userId).Replace("{sessionId}", sessionId);
        }
    }
}
