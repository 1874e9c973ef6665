namespace BB.Features.LinkTrackerService
{
    /// <summary>
    /// The invite channels a link can be built for; anything that is not Facebook is reported as
    /// Other.
    /// </summary>
    public enum InviteChannelType
    {
        Facebook,
        Other,
        // The name of Other that BB.App's friends centre's "others" button (the text communicator) uses.
        TextCommunicator = Other
    }
}
