namespace BB.Features.User.Models
{
    public enum Privacy
    {
        /// <summary>
        /// Starts at 1, so default(Privacy), which is 0, is not a named member.
        /// </summary>
        JustMe = 1,
        Friends = 2,
        Public = 3,

        /// <summary>
        /// The profile sync's name of Friends.
        /// </summary>
        FriendsOnlyCanContact = Friends,
        // BB.App's friends panel and centre's names of JustMe and Friends.
        Private = JustMe,
        FacebookFriends = Friends
    }
}
