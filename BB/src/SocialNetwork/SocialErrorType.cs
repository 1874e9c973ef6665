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
        /// <summary>
        /// The social network is switched off.
        /// </summary>
        Disabled,
        AuthException,
        AccessDenied,
        AlreadyBsnFriend,
        AlreadySent,
        AppRequestNotSent,
        AppRequestPermissionDeniedError,
        AutoCanceled,
        ExtendToken,
        InvitationAlreadyExists,
        NoFriends,
        NotAllowedToFetchFriends,
        NotAllowedToInviteFriends,
        NotFriends,
        OutdatedOrInvalidToken,
        SessionLost,
        NewUser,
        // BB.App's friends centre: an error it expects and ignores.
        Expected,

        // Other names callers use for the values above.
        NoPermissions = NoPermission,
        UserUnauthorized = NoAuth,
        NonSupportedInLimitedMode = NotSupportedInLimitedMode,
        UserCanceled = Canceled,
        Cancelled = Canceled,
        NotLoggedIn = NoAuth,
        PermissionMissing = NoPermission,
        UserCancelled = Canceled,
        CanceledByUser = Canceled
    }
}
