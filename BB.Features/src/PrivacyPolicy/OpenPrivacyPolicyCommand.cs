/*
 * Opens the configured privacy-policy URL through the browser abstraction.
 */
using BB.Environment;

namespace BB.Features.PrivacyPolicy
{
    public class OpenPrivacyPolicyCommand : IOpenPrivacyPolicyCommand
    {
        private readonly IBrowser _browser;
        private readonly PrivacyPolicySettings _privacyPolicySettings;

        public OpenPrivacyPolicyCommand(IBrowser browser, PrivacyPolicySettings privacyPolicySettings)
        {
            _browser = browser;
            _privacyPolicySettings = privacyPolicySettings;
        }

        public void Execute()
        {
            // The URL is the value the settings instance read when it was constructed; later
            // config changes do not reach that instance.
            _browser.BrowseUri(_privacyPolicySettings.PrivacyPolicyUrl);
        }
    }
}
