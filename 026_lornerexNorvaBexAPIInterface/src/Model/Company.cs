namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;

/// <summary>
/// The company record of a database (one per company login).
/// </summary>
public class Company
{
	[DBIdentity]
	public string Identity { get; set; } = "";

	[DB]
	public string Name { get; set; } = "";

	[DB]
	public string Address { get; set; } = "";

	[DB]
	public string Email { get; set; } = "";

	[DB]
	public string Phone { get; set; } = "";

	[DB]
	public string TaxNumber { get; set; } = "";

	[DB]
	public string VATNumber { get; set; } = "";

	[DB]
	public string CountryCode { get; set; } = "";

	[DB]
	public List<DriverRegulation> DefaultRegulations { get; set; } = new();

	/// <summary>
	/// Company the object belongs to and the folder it is kept in (set by the store's caller).
	/// </summary>
	public string Root { get; set; } = "";
	public string Url { get; set; } = "";
}

/// <summary>
/// The company's master data as the API hands it out.
/// </summary>
public class CompanyDetails
{
	public string Name { get; set; } = "";
	public string Address { get; set; } = "";
	public string CountryCode { get; set; } = "";
	public string Email { get; set; } = "";
	public string Phone { get; set; } = "";
	public string TaxNumber { get; set; } = "";
	public string VATNumber { get; set; } = "";
	public List<DriverRegulation> DefaultRegulations { get; set; } = new();
}

/// <summary>
/// A user of the company.
/// </summary>
public class CompanyUser
{
	[DBIdentity]
	public string Identity { get; set; } = "";

	[DB]
	public string DatabaseID { get; set; } = "";

	[DB]
	public string FullName { get; set; } = "";

	[DB]
	public string Position { get; set; } = "";

	[DB]
	public string Password { get; set; } = "";

	[DB]
	public string HashedPassword { get; set; } = "";

	public string Root { get; set; } = "";
	public string Url { get; set; } = "";

	/// <summary>
	/// Sets identity and password as given.
	/// </summary>
	public void Set(string identity, string hashedPassword)
	{
		Identity = identity;
		HashedPassword = hashedPassword;
	}
}

/// <summary>
/// The API and session token the desktop screens work with after the login.
/// </summary>
public static class UserApi
{
	private static API_WELMERIO_INTERFACE? api;
	private static string token = "";

	public static void Set(API_WELMERIO_INTERFACE? anInterface, string aToken)
	{
		api = anInterface;
		token = aToken ?? "";
	}

	public static API_WELMERIO_INTERFACE? GetInterface() => api;
	public static string GetToken() => token;
}
