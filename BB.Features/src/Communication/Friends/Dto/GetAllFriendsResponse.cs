namespace BB.Features.Communication.Friends.Dto
{
  /// <summary>
  /// Friend list for gifting and message sends.
  /// </summary>
  public class GetAllFriendsResponse
  {
    public UsersDto[] friends;
    //Below properties is used only for dual gifting popup
    public bool hasMoreRewards;
    public bool hasExcludedFriends;
  }
}
