/*
 * Pushes a data-processing option to the Facebook client. Execute reads the two settings flags and
 * chooses between unlimited processing and processing limited with geolocation.
 */
using Facebook.Common;

namespace BB.Features.SocialNetwork.CcpaDataProcessing
{
  internal sealed class UpdateFacebookCcpaDataProcessingOptionsCommand : IUpdateFacebookCcpaDataProcessingOptionsCommand
  {
    private readonly IFacebookCcpaDataProcessingSettings _settings;
    private readonly IFacebook _facebook;

    public UpdateFacebookCcpaDataProcessingOptionsCommand(IFacebookCcpaDataProcessingSettings settings, IFacebook facebook)
    {
      _settings = settings;
      _facebook = facebook;
    }

    public void Execute()
    {
      // NotLimited needs both flags to be true. For example, with IsEnabled false, as in
      // FacebookCcpaDataProcessingSettings, the result is LimitedWithGeolocation whatever
      // PrivacyPolicyAccepted holds.
      var options = _settings.IsEnabled && _settings.PrivacyPolicyAccepted 
        ? DataProcessingOptions.NotLimited
        : DataProcessingOptions.LimitedWithGeolocation;
      _facebook.UpdateDataProcessingOptions(options);
    }
  }
}
