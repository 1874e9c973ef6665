using System;

namespace BB.Features.Communication.Authentication.Model
{
    /// <summary>
    /// Each value is a separate bit, so values can be combined; None is 1 and not 0.
    /// </summary>
    [Flags]
    public enum AuthFeatureTypes
    {
        None = 1,
        Facebook = 1 << 1,
        OneConnect = 1 << 2,
        Apple = 1 << 3,
        Guest = 1 << 4,
        // No logout: AuthenticatedSessionFactory's default(AuthFeatureTypes); the menu panel hides logout on it.
        Unavailable = 0
    }
}
