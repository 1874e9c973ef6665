namespace lornerex.App.Server.Licensing
{
    /// <summary>Diagnostic code of the last licence message (what the licence check last found).</summary>
    public enum bbLicenseMessageCode
    {
        None,
        TokenValid,
        TokenExpired,
        LicenseExpired,
        Deactivated,
        WrongLicenseNumber,
        NoLicense,
        WaitingForActivation,
        LoadedFromServer,
        NotFoundOnServer,
        ServerUnreachable
    }
}
