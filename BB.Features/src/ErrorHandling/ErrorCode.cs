namespace BB.Features.ErrorHandling
{
    /// <summary>
    /// Codes the error handling compares server errors with and reports client errors under.
    /// Plain ints like <see cref="Errors"/>; a code that the catalogue already holds takes its value.
    /// </summary>
    public static class ErrorCode
    {
        /// <summary>An error response that carries no code of its own (a WAF rejection has none).</summary>
        public const int Unknown = 0;
        public const int MultipleSession = Errors.MultipleSessions;
        public const int Hax = Errors.Hax;
        public const int ReconnectRequired = Errors.ReconnectRequired;
        /// <summary>The server is shut down for maintenance.</summary>
        public const int GameShutdown = 999;
        public const int WafMaintenance = Errors.WafReject;
        public const int WrongSignature = Errors.HaxSignatureClientValidationFailure;
        public const int NoAuthorization = Errors.SocialNoAuthError;
        public const int WrongSocialAccount = Errors.SocialUserChangedError;
        public const int SuspiciousEventDataReceived = 30018;
        public const int UIFlowFailed_LoadingResourceError = Errors.RemoteResourceContentError;
        /// <summary>Saving the flag chosen in the passport failed.</summary>
        public const int OpenPassportUpdateFlag = Errors.UpdateFlagError;
        /// <summary>A client step failed in a way no more specific code names (a view that was not created).</summary>
        public const int UnexpectedError = 1;
        public const int PvpCommunicationHandleError = Errors.PvpGetLobbyDataError;
        public const int DownloadResourceFailure = Errors.RemoteResourceDownloadError;
        public const int FailedToOpenAlbum = Errors.AlbumGetDataError;
        // The city disconnect flow's codes (CityDisconnectCommand reads them as ErrorCodes): the catalogue's bingo
        // disconnect codes of the same report.
        public const int InvalidInputFormat = Errors.BingoMainFlowInvalidTransaction;
        public const int CityDisconnect = Errors.BingoDisconnectResponseInvalid;
        public const int CityDisconnectAfterForfeit = Errors.BingoDisconnectResponseEmptyOnForfeit;
        public const int CityDisconnectAfterLose = Errors.BingoDisconnectResponseEmpty;
        public const int RoundResultsAreInProgress = Errors.BingoRoundInProcess;
        public const int ResourceNotFound = Errors.BingoRoundResultsPopupAssetsNotLoaded;
        public const int CancelledEndpointQuery = Errors.BingoRoundResultsRequestCanceledByTimeout;
    }
}
