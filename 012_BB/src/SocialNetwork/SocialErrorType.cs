namespace BB.SocialNetwork
{
    /// <summary>
    /// Social error kinds. Canceled is 0.
    /// </summary>
    public enum SocialErrorType
    {
        Canceled,
        NoPermission,
        NoAuth,
        UserChanged,
        /// <summary>
        /// The action is not allowed in limited mode.
        /// </summary>
        NotSupportedInLimitedMode,
        Unknown,
        /// <summary>The name the error handling reads for <see cref="NoAuth"/>.</summary>
        NoAuthorization = NoAuth
    }
}
