/*
 * Facebook data-processing settings in which IsEnabled is fixed at false and PrivacyPolicyAccepted
 * is a plain settable flag.
 */
namespace BB.Features.SocialNetwork.CcpaDataProcessing
{
  internal sealed class FacebookCcpaDataProcessingSettings : IFacebookCcpaDataProcessingSettings
  {
    public bool IsEnabled => false;
    public bool PrivacyPolicyAccepted { get; set; }
  }
}
