/*
 * The three social actions reported by SocialButtonClicked: AddFriend is 0, AcceptFriend 1,
 * Unfriend 2.
 */
namespace BB.Features.Inventory.UserInfo
{
    public enum UserInfoTabSocialButtonType
    {
        AddFriend,
        AcceptFriend,
        Unfriend
    }
}
