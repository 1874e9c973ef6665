/*
 * Holds user-facing gift center texts. The two Chef strings are static fields joined with
 * StringConstants.NewLine and can be reassigned at runtime. The rest are compile-time constants,
 * and their texts match the private constants in InboxErrorHandlerCommand, so editing one copy
 * does not change the other.
 */
using BB.Utils;

namespace BB.Features.GiftCenter
{
    public class GiftsStrings
    {
        public static string ChefNoFriendsToSend = "Sorry, we couldn't find what you're looking for..." + StringConstants.NewLine + "Try adding new friends or modifying your search";
        public static string ChefNoFriendsToRequest = "Looks like no one's got what you're looking for..." + StringConstants.NewLine + "Try adding new friends or modifying your search";

        public const string NoFriendsToSend = "You currently have no friends to send gifts to...";
        public const string NoFriendsToRequest = "You currently have no friends to request gifts from...";
        public const string GenericOopsTitle = "Oops!";
        public const string NotAvailableTitle = "Not Available";
        public const string GenericOopsMessage = "Something went wrong and we can't fetch this gift for you at the moment.";
        public const string AcceptMessagesFailed = "Whoops! There was a problem with processing one or more of your gifts.";
        public const string ExpiredMessage = "This gift has expired.";
        public const string IneligibleMessage = "You're not eligible for that gift.";
        public const string FreeRoundAlreadyActiveMessage = "Please use your existing free round, then come back to claim another.";

        public GiftsStrings()
        { }
    }
}
