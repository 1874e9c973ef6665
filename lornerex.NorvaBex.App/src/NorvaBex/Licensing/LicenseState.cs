namespace NorvaBex.Licensing;

/// <summary>The outcome of the licence check (<see cref="LicenseManager.State"/>).</summary>
public enum LicenseState
{
    Unknown,
    Valid,
    NotLicensed,
    Invalid
}
