/*
 * Join data nested in FriendsCenterFriendDto: a status flag, city id, status code string and a
 * preview flag.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {
// ReSharper disable InconsistentNaming
  public class FriendsCenterJoinableDto {
    public bool status;
    public int cityId;
    public string friendCityJoinStatusCode;
    public bool previewCity;
  }
}
