namespace BB.Features.LinkTrackerService
{
    /// <summary>
    /// The invite channels a link can be built for; anything that is not Facebook is reported as
    /// Other.
    /// </summary>
    public enum InviteChannelType
    {
        Facebook,
        Other
    }
}
