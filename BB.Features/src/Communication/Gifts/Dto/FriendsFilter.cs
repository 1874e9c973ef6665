/*
 * Friend list filters; All is 0, so it is the default value.
 */
namespace BB.Features.Communication.Gifts.Dto
{
    public enum FriendsFilter
    {
        All,
        Gifters,
        Receivers,
        Online
    }
}
