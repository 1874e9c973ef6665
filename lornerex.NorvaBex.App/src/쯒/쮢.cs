using lornerex.App.Server.Licensing;
using lornerex.App.Server.Licensing.API;
using NorvaBex.Licensing;

namespace 쯒;

/// <summary>
/// The licence state as <c>LicenseInfo</c> reads it: the same thing as
/// <see cref="LicenseManager"/>, to which every member hands on.
/// </summary>
internal static class 쮢
{
	/// <summary>Starts the licence check (throws when the manifest has no ApiKey).</summary>
	public static void 쮻() => LicenseManager.Initialize();

	/// <summary>Waits for the first check, at most <paramref name="timeoutMs"/>.</summary>
	public static Task<bool> 쮉(int timeoutMs) => LicenseManager.WaitForFirstCheckAsync(timeoutMs);

	/// <summary>Asks the background loop for a check now.</summary>
	public static Task<bool> 쮳() => LicenseManager.RequestCheckAsync();

	/// <summary>Asks for the fast check cycle.</summary>
	public static void 쮜(bool fast) => LicenseManager.FastCycleRequested = fast;

	public static bbLicenseMessageCode 쮮() => LicenseManager.LastMessageCode;

	public static bbLicenseMessageCode 쮣() => LicenseManager.LastMessageCode;

	public static string 쯫() => LicenseManager.LastMessage;

	public static bool 쮝() => LicenseManager.IsLicensed;

	/// <summary>A licence number is set and not deactivated.</summary>
	public static bool 쯶() => LicenseManager.HasLicenseNumber && !LicenseManager.IsDeactivated;

	/// <summary>The licence came from the server (not an offline token).</summary>
	public static bool 쮯() => LicenseManager.IsLicensed && !LicenseManager.IsOfflineToken;

	/// <summary>The token's credit is sufficient.</summary>
	public static bool 쯑() => LicenseManager.TokenCreditSufficient;

	public static string 쮜() => LicenseManager.LicenseNumber;

	public static string 쯸() => LicenseManager.AuthKey;

	/// <summary>The licence is paid until then (UTC).</summary>
	public static DateTime 쯏() => LicenseManager.LicenseCreditUtc;

	public static string 쮮(string key) => LicenseManager.GetLicenseParam(key);

	public static Task 쯚(string licenseNumber, string authKey) => LicenseManager.ActivateAsync(licenseNumber, authKey);

	public static void 쮍() => LicenseManager.Deactivate();

	/// <summary>Sets the licence number, keeping the key.</summary>
	public static void 쯒(string licenseNumber) => LicenseManager.SetLicense(licenseNumber, LicenseManager.AuthKey);

	public static void 쯒(string licenseNumber, string authKey) => LicenseManager.SetLicense(licenseNumber, authKey);

	/// <summary>Sets the activation key, keeping the number.</summary>
	public static void 쯚(string authKey) => LicenseManager.SetLicense(LicenseManager.LicenseNumber, authKey);

	/// <summary>Sets the licence number and clears the key (number "" clears the licence).</summary>
	public static void 쯚(string licenseNumber, int authKey) => LicenseManager.SetLicense(licenseNumber, authKey == 0 ? "" : authKey.ToString());

	/// <summary>Imports the offline tokens of a file.</summary>
	public static void 쯼(string filePath) => LicenseManager.ImportOfflineTokens(filePath);

	public static Token_OfflineRequest 쯒(string workstation, int requestedMinutes) => LicenseManager.CreateOfflineRequest(workstation, requestedMinutes);
}
