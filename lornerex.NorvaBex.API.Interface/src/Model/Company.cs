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
	public Address Address { get; set; } = new();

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

	/// <summary>The company's own record, as the store saves its metadata.</summary>
	public Company Metadata => this;
}

/// <summary>
/// A postal address; empty when no part is filled.
/// </summary>
public class Address
{
	public string Street { get; set; } = "";
	public string City { get; set; } = "";
	public string ZipCode { get; set; } = "";
	public string CountryCode { get; set; } = "";

	public bool IsEmpty => string.IsNullOrWhiteSpace(Street) && string.IsNullOrWhiteSpace(City) && string.IsNullOrWhiteSpace(ZipCode) && string.IsNullOrWhiteSpace(CountryCode);

	/// <summary>One line: street, zip and city, country; empty parts are left out.</summary>
	public override string ToString()
		=> string.Join(", ", new[] { Street, (ZipCode + " " + City).Trim(), CountryCode }.Where(s => !string.IsNullOrWhiteSpace(s)));
}

/// <summary>
/// The company's master data as the API hands it out.
/// </summary>
public class CompanyDetails
{
	public string Name { get; set; } = "";
	public Address Address { get; set; } = new();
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

	/// <summary>The user's key under the older core's name.</summary>
	[System.Text.Json.Serialization.JsonIgnore]
	public string UID { get => Identity; set => Identity = value; }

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
