namespace BB.Features.Communication.Authentication
{
    /// <summary>
    /// Values are explicit numbers; keep them as they are.
    /// </summary>
    public enum OAuthType
    {
        Guest = 0,
        Facebook = 1,
        FacebookLimited = 2,
        OneConnect = 3,
        Apple = 4,
        SIMPLE_ACCOUNT = 5,
        GUEST = Guest,
        Facebook2 = FacebookLimited,
        OneconnectGuest = OneConnect,
        /// <summary>No OAuth type known for the user (not a value the server sends).</summary>
        Unknown = -1,
        None = Unknown,
        Undefined = Unknown
    }
}
