/*
 * Holds a settable privacy policy acceptance flag and a read-only CCPA enabled flag.
 */
namespace BB.Features.VideoAds.Ccpa.Common
{
    public interface ICcpaSettings
    {
        bool PrivacyPolicyAccepted { get; set; }
        bool IsEnabled { get; }
    }
}
