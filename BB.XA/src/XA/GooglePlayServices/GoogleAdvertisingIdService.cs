/*
 * Reads the Google advertising ID on a thread-pool thread. It first asks GoogleApiAvailability
 * whether Play services can be used, and only on Success calls AdvertisingIdClient with the
 * application context. Every other availability code, a null reply and the three caught exceptions
 * are logged as warnings. Each of those cases yields an empty info with a null Id and the limit
 * flag false, so callers get an object rather than null. The activity given to the constructor is
 * the only state, used for the availability check and for its application context.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Google.Ads.Identifier;

namespace BB.XA.GooglePlayServices
{
    class GoogleAdvertisingIdService
    {
        private const string GooglePlayIsNotInstalledOnThisDevice = "Google Play is not installed on this device";
        private const string GooglePlayServiceIsCurrentlyBeingUpdatedOnThisDevice = "Google Play service is currently being updated on this device";
        private const string TheInstalledVersionOfGooglePlayServicesIsOutOfDate = "The installed version of Google Play services is out of date";
        private const string TheInstalledVersionOfGooglePlayServicesHasBeenDisabledOnThisDevice = "The installed version of Google Play services has been disabled on this device";
        private const string TheVersionOfTheGooglePlayServicesInstalledOnThisDeviceIsNotAuthentic = "The version of the Google Play services installed on this device is not authentic";
        private const string UserHasOptedOutFromSharingTheirGaid = "User has opted out from sharing their GAID. GAID value is null.";
        private const string ThereWasARecoverableErrorConnectingToGooglePlayServices = "There was a recoverable error connecting to Google Play Services";
        private const string ConnectionToGooglePlayServicesFailed = "Connection to Google Play Services failed";

        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(GoogleAdvertisingIdService));

        private readonly Activity _activity;

        public GoogleAdvertisingIdService(Activity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// Task.Run moves the work off the caller's thread, since
        /// AdvertisingIdClient.GetAdvertisingIdInfo must not run on the main thread; exceptions
        /// other than the three caught ones fault the returned task.
        /// </summary>
        public Task<GoogleAdvertisingIdInfo> GetAdvertisingIdInfoAsync()
        {
            return Task.Run(() => GetAdvertisingIdInfoInternal());
        }

        private GoogleAdvertisingIdInfo GetAdvertisingIdInfoInternal()
        {
            var connectionResult = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(_activity);
            // Starts as the empty result so every non-Success branch can fall through to the
            // single return unchanged.
            var emptyInfo = BuildEmptyGoogleAdvertisingIdInfo();

            switch (connectionResult)
            {
                case ConnectionResult.Success:
                    // Replaces the empty result, though the replacement is still empty if the
                    // client returned null or threw one of the caught exceptions.
                    emptyInfo = GetGoogleAdvertisingIdInfo(_activity.ApplicationContext);
                    // When the user limits ad tracking, the opted-out text is logged whatever the
                    // Id; otherwise the ID itself goes to the debug log.
                    var message = emptyInfo.IsLimitAdTrackingEnabled ? UserHasOptedOutFromSharingTheirGaid : $"Successfully have got User's GAID. GAID value is '{emptyInfo.Id}'.";
                    Log.Debug(message);
                    break;
                case ConnectionResult.ServiceMissing:
                    Log.Warn(GooglePlayIsNotInstalledOnThisDevice);
                    break;
                case ConnectionResult.ServiceUpdating:
                    Log.Warn(GooglePlayServiceIsCurrentlyBeingUpdatedOnThisDevice);
                    break;
                case ConnectionResult.ServiceVersionUpdateRequired:
                    Log.Warn(TheInstalledVersionOfGooglePlayServicesIsOutOfDate);
                    break;
                case ConnectionResult.ServiceDisabled:
                    Log.Warn(TheInstalledVersionOfGooglePlayServicesHasBeenDisabledOnThisDevice);
                    break;
                case ConnectionResult.ServiceInvalid:
                    Log.Warn(TheVersionOfTheGooglePlayServicesInstalledOnThisDeviceIsNotAuthentic);
                    break;
                // Any code not listed above is only logged and leaves the result empty.
                default:
                    Log.Warn($"Unknown {nameof(ConnectionResult)} code with value {connectionResult} is received while checking availability of Google Play services");
                    break;
            }

            return emptyInfo;
        }

        private GoogleAdvertisingIdInfo GetGoogleAdvertisingIdInfo(Context activityApplicationContext)
        {
            try
            {
                // Blocking call into Play services; a null reply is logged and falls through to
                // the empty result at the end.
                var adInfo = AdvertisingIdClient.GetAdvertisingIdInfo(activityApplicationContext);

                if (adInfo == null)
                {
                    Log.Warn("AdvertisingIdClient returned null as GoogleAdvertisingIdInfo");
                }
                else
                {
                    return new GoogleAdvertisingIdInfo()
                    {
                        Id = adInfo.Id,
                        IsLimitAdTrackingEnabled = adInfo.IsLimitAdTrackingEnabled
                    };
                }
            }
            catch (GooglePlayServicesRepairableException exception)
            {
                // Repairable, I/O and not-available failures are each logged with their exception
                // and then fall through to the empty result; other exception types are not caught
                // here.
                Log.Warn(ThereWasARecoverableErrorConnectingToGooglePlayServices, exception);
            }
            catch (Java.IO.IOException exception)
            {
                Log.Warn(ConnectionToGooglePlayServicesFailed, exception);
            }
            catch (GooglePlayServicesNotAvailableException exception)
            {
                Log.Warn(GooglePlayIsNotInstalledOnThisDevice, exception);
            }

            return BuildEmptyGoogleAdvertisingIdInfo();
        }

        /// <summary>
        /// Builds a new object per call, so a caller that changes the returned instance does not
        /// affect any other result.
        /// </summary>
        private GoogleAdvertisingIdInfo BuildEmptyGoogleAdvertisingIdInfo()
        {
            var result = new GoogleAdvertisingIdInfo()
            {
                Id = null,
                IsLimitAdTrackingEnabled = false
            };
            return result;
        }
    }
}
