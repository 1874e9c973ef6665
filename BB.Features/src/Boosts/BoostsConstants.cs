/*
 * Shared boost values: the city id that marks a boost as global, two boost names, and the expiry
 * check period in milliseconds.
 */
namespace BB.Features.Boosts {
  public class BoostsConstants {
    public const int GlobalBoostsCityId = 0;
    public const string DaubAlertBoostName = "Daub Alert";
    public const string MoreXpBoostName = "More Xp";
    public const int BoostCheckTimeOutMs = 1000;
  }
}
