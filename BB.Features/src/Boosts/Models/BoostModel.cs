/*
 * A boost with its city, type, activity window and visibility flags, built from a server DTO or
 * from a reward. Activation and expiration are shifted by the server time delta so they can be
 * compared with Time.Now, and the raw timestamps are kept for identity checks.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using Monosyne;

namespace BB.Features.Boosts.Models {
  public class BoostModel {
    public readonly int CityId;
    public readonly System.DateTime Activation;
    public readonly long OriginActivationTimestamp;
    public readonly System.DateTime Expiration;
    public readonly long OriginExpirationTimestamp;
    public readonly BoostType Type;
    public readonly bool AvailableInStore;
    public readonly bool AvailableInBcsIndicationArea;

    /// <summary>
    /// Times are shifted by ServerTime.ClientToServerTimeDelta before being stored, and the
    /// unshifted server values go into the Origin fields.
    /// </summary>
    public BoostModel(BoostDto dto) {
      CityId = System.Convert.ToInt32(dto.city_id);
      var delta = ServerTime.ClientToServerTimeDelta;
      Activation = dto.date_activated.ToDateTime() + delta;
      OriginActivationTimestamp = dto.date_activated;
      Expiration = dto.expiration.ToDateTime() + delta;
      OriginExpirationTimestamp = dto.expiration;
      Type = (BoostType) dto.type_id;
      AvailableInStore = dto.visible_in_store;
      AvailableInBcsIndicationArea = dto.visible_on_bcs;
    }

    /// <summary>
    /// A negative ItemId becomes city 0, which makes the boost global, and Amount is read as the
    /// expiration timestamp. Activation is left undefined, and the origin activation comes from
    /// Time.UnixTimestamp, not from the reward.
    /// </summary>
    public BoostModel(RewardModel model) {
      CityId = model.ItemId < 0 ? 0 : model.ItemId;
      Activation = Time.UndefinedTime;
      OriginActivationTimestamp = Time.UnixTimestamp;
      Expiration = model.Amount.ToDateTime() + ServerTime.ClientToServerTimeDelta;
      OriginExpirationTimestamp = model.Amount;
      Type = (BoostType)model.Type;
      AvailableInStore = model.Options.AvailableInStore;
      AvailableInBcsIndicationArea = model.Options.AvailableInBcsIndicationArea;
    }

    public bool Global => CityId == 0;

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this reads: infinite, or both not expired and already
    /// started.
    /// </summary>
    public bool Active => Infinite || !Expired && Time.Now >= Activation;

    /// <summary>
    /// For example, if Expiration is 12:00, then at 12:00 exactly the boost is already expired.
    /// </summary>
    public bool Expired => !Infinite && Time.Now >= Expiration;

    public System.TimeSpan Remaining => Expiration - Time.Now;

    /// <summary>
    /// A boost with no expiration is never Expired and is always Active.
    /// </summary>
    public bool Infinite => Expiration == Time.UndefinedTime;

    public bool Transient => Infinite || Type == BoostType.EliteConsumable;

    /// <summary>
    /// Identity uses the raw server timestamps, not the shifted DateTimes, so a change in the time
    /// delta does not affect equality.
    /// </summary>
    public bool EqualToBoost(BoostModel model) =>
        CityId == model.CityId && Type == model.Type && OriginExpirationTimestamp == model.OriginExpirationTimestamp &&
        OriginActivationTimestamp == model.OriginActivationTimestamp;
  }
}
