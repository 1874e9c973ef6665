/*
 * Read-only helpers over crafting server responses. Spin timing compares next_spin against the
 * current Unix time, and the campaign helpers check the optional campaign and its end time. The
 * Should… checks test whether the response's action list holds one fixed action string.
 */
using System;
using System.Linq;
using BB.Features.Albums.Common.Communication;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Albums.Common.Layout.Crafting {
  public static class AlbumCraftingDataExtensions {
    private const String ShowFeatureAction = "show_feature";
    private const String RedirectToMainPageAction = "redirect";
    private const String CloseAlbumAction = "close_album";

    public static Boolean IsNextSpinAvailable(this GetCraftingDataResponse data) {
      return data.next_spin <= Time.UnixTimestamp;
    }

    /// <summary>
    /// Returns true only while the next spin is still in the future; date is filled even when the
    /// result is false.
    /// </summary>
    public static Boolean TryGetNextSpinInDate(this GetCraftingDataResponse data, out System.DateTime date) {
      date = data.next_spin.ToDateTime();
      return date > Time.Now;
    }

    public static Boolean IsMaintenance(this GetCraftingDataResponse data) {
      return data.is_maintenance;
    }

    public static Boolean IsCampaignAvailable(this CraftingDto dto) {
      return dto.campaign != null;
    }

    /// <summary>
    /// Without a campaign, expiration is Time.UndefinedTime and the result is false; an expired
    /// campaign also returns false but keeps its real end time.
    /// </summary>
    public static Boolean TryGetActiveCampaignExpiration(this CraftingDto dto, out System.DateTime expiration) {
      if (IsCampaignAvailable(dto)) {
        expiration = dto.campaign.end_time.ToDateTime();
        return expiration > Time.Now;
      }

      expiration = Time.UndefinedTime;
      return false;
    }

    public static Boolean IsSpecialEventBannerAvailable(this CampaignDto dto) {
      return dto.banner_feature_id != 0;
    }

    public static Boolean IsRewardsAvailable(this SpinWheelResponse response) {
      return !response.rewards.IsNullOrEmpty();
    }

    public static Boolean HasWheelRewards(this SpinWheelResponse response) {
      // A null wheel yields false through the null-coalescing fallback, as does a wheel whose
      // rewards are null or empty.
      return !response.wheel?.rewards.IsNullOrEmpty() ?? false;
    }

    public static Boolean ShouldShowFeature(this GetCraftingDataResponse data) {
      return data.ContainsAction(ShowFeatureAction);
    }

    public static Boolean ShouldRedirectToMainPage(this GetCraftingDataResponse data) {
      return data.ContainsAction(RedirectToMainPageAction);
    }

    public static Boolean ShouldCloseAlbum(this GetCraftingDataResponse data) {
      return data.ContainsAction(CloseAlbumAction);
    }

    private static Boolean ContainsAction(this GetCraftingDataResponse data, String action) {
      // A null actions list counts as not containing the action.
      return data.actions?.Contains(action) ?? false;
    }
  }
}
