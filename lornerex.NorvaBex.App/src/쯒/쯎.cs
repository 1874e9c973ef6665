using lornerex.App.Server.Licensing.API;
using lornerex.NorvaBex.App.Services;
using NorvaBex.Licensing;

namespace 쯒;

/// <summary>The licence as the licence dialog shows and changes it, over <see cref="LicenseInfo"/>.</summary>
internal static class 쯎
{
	public static bool 쯪() => LicenseInfo.IsLicensed;

	/// <summary>The licence check is switched off (the manifest's Server.Licensing).</summary>
	public static bool 쮜() => !LicenseManager.IsEnabled;

	/// <summary>The last message of the licence server.</summary>
	public static string 쮹() => LicenseInfo.ServerMessage;

	public static string 쮩() => LicenseInfo.StatusText;

	public static string 쮲() => LicenseInfo.Licensee;

	public static string 쯬() => LicenseInfo.Organization;

	public static string 쮝() => LicenseInfo.ContactName;

	public static string 쯶() => LicenseInfo.ContactEmail;

	public static int 쯸() => LicenseInfo.DaysRemaining;

	public static DateTime 쮮() => LicenseInfo.ExpiryDate;

	/// <summary>This installation's id (what an offline request names).</summary>
	public static string 쯦() => LicenseManager.InstanceId;

	/// <summary>Asks the licence server for a check now.</summary>
	public static void 쯑() => _ = LicenseInfo.CheckServerAsync();

	/// <summary>Asks for the fast check cycle.</summary>
	public static void 쯰() => LicenseInfo.Invalidate();

	/// <summary>Removes the licence.</summary>
	public static void 쯼() => LicenseInfo.Deactivate();

	/// <summary>Loads a licence file (offline tokens).</summary>
	public static void 쯪(string file) => LicenseInfo.ImportOfflineToken(file);

	/// <summary>An offline request for this workstation.</summary>
	public static Token_OfflineRequest 쮜(string workstation) => LicenseInfo.CreateOfflineRequest(workstation);
}
