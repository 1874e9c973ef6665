/*
 * Settings for Facebook Ccpa data processing: a read-only enabled flag and a writable flag for
 * privacy-policy acceptance.
 */
namespace BB.Features.SocialNetwork.CcpaDataProcessing
{
    public interface IFacebookCcpaDataProcessingSettings
    {
        bool IsEnabled { get; }
        bool PrivacyPolicyAccepted { get; set; }
    }
}
