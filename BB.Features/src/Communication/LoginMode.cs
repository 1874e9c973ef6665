namespace BB.Features.Communication
{
    /// <summary>
    /// Values start at 1, so 0 is not a valid platform.
    /// </summary>
    public enum Platform
    {
        Buffalo = 1,
        Facebook,
        OneConnect,
        Guest = Buffalo
    }

    public enum UserType
    {
        User,
        Admin
    }

    public enum LoginMode
    {
        None,
        Guest,
        SocialNetwork,
        OneConnect,
        Apple,
        LimitedFacebook,
        SimpleAccount,

        // Other names the login flow uses for the values above.
        Facebook = SocialNetwork,
        Standalone = Guest,
        Invalid = None
    }
}
