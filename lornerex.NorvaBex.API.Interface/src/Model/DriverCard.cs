namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;

/// <summary>
/// A driver card of a driver with its downloads (files read from it).
/// </summary>
public class DriverCard
{
	[DBIdentity]
	public string FullCardNumber { get; set; } = "";

	[DB]
	public DateTime LastCardDownload { get; set; } = DateTime.MinValue;

	[DB]
	public TachoCardInfo CardInformations { get; set; } = new();

	[DBFolder]
	public List<DriverCard_Download> Downloads { get; set; } = new();
}

/// <summary>
/// What a tachograph card says about itself: number, issuer, validity and holder.
/// </summary>
public class TachoCardInfo
{
	public TachoCardIdentification CardIdentification { get; set; } = new();
	public TachoCardGeneration Generation { get; set; }
	public Nation CardIssuingMemberState { get; set; }
	public string CardIssuingAuthorityName { get; set; } = "";
	public DateTime CardIssueDate { get; set; } = DateTime.MinValue;
	public DateTime CardValidityBegin { get; set; } = DateTime.MinValue;
	public DateTime CardExpiry { get; set; } = DateTime.MinValue;
	public TachoCardHolder CardHolder { get; set; } = new();

	/// <summary>
	/// Takes over what the other reading of the same card knows and this one doesn't.
	/// </summary>
	public void Merge(TachoCardInfo other)
	{
		if (other == null) return;
		if (Generation == TachoCardGeneration.Undefined) Generation = other.Generation;
		if (CardIssuingMemberState == default) CardIssuingMemberState = other.CardIssuingMemberState;
		if (string.IsNullOrEmpty(CardIssuingAuthorityName)) CardIssuingAuthorityName = other.CardIssuingAuthorityName;
		if (CardIssueDate == DateTime.MinValue) CardIssueDate = other.CardIssueDate;
		if (CardValidityBegin == DateTime.MinValue) CardValidityBegin = other.CardValidityBegin;
		if (CardExpiry == DateTime.MinValue) CardExpiry = other.CardExpiry;
		if (string.IsNullOrEmpty(CardHolder.Surname) && string.IsNullOrEmpty(CardHolder.OrganizationName)) CardHolder = other.CardHolder;
	}
}

public class TachoCardIdentification
{
	public TachoCardType CardType { get; set; }
	public Nation CardIssuingMemberState { get; set; }

	/// <summary>
	/// The card's driver identification (the card number without its two indexes).
	/// </summary>
	public string CardNumber { get; set; } = "";
	public char CardReplacementIndex { get; set; }
	public char CardRenewalIndex { get; set; }

	/// <summary>
	/// The card number with its replacement and renewal indexes, as the card prints it.
	/// </summary>
	public string ToFullCardNumber() => CardNumber + CardReplacementIndex + CardRenewalIndex;

	/// <summary>
	/// A driver keeps the driver identification when the card is replaced or renewed.
	/// </summary>
	public string ToDriverIdentity() => CardNumber;
}

public class TachoCardHolder
{
	public string FirstName { get; set; } = "";
	public string Surname { get; set; } = "";
	public string OrganizationName { get; set; } = "";
	public string Address { get; set; } = "";
	public string PreferredLanguage { get; set; } = "";
	public DateTime BirthDate { get; set; } = DateTime.MinValue;
	public DrivingLicenseInfo DrivingLicenseInfo { get; set; } = new();

	public override string ToString()
		=> !string.IsNullOrEmpty(OrganizationName) ? OrganizationName : $"{FirstName} {Surname}".Trim();
}

/// <summary>
/// One file read from a driver card; the file itself is the blob Data.
/// </summary>
public class DriverCard_Download
{
	[DBIdentity]
	public string FileHash { get; set; } = "";

	[DB]
	public string FileName { get; set; } = "";

	[DB]
	public DateTime LastCardDownload { get; set; } = DateTime.MinValue;

	[DBData]
	public byte[] Data { get; set; }

	/// <summary>The stored file of the download and the object holding it (set by the store).</summary>
	public MediaDataRef? MediaDataRef { get; set; }
	public object? Parent { get; set; }
}

/// <summary>
/// A downloaded file of a driver as the file lists show it.
/// </summary>
public class DriverDownloadFileInfo
{
	public string FullCardNumber { get; set; } = "";
	public string FileName { get; set; } = "";
	public string FileHash { get; set; } = "";
	public DateTime DownloadTime { get; set; } = DateTime.MinValue;
}

/// <summary>
/// An event or fault recorded on a driver card, as the card panel lists it.
/// </summary>
public class DriverCardEventItem
{
	public EventFaultKey Key { get; set; }
	public EventFaultType EventType => Key.Type;
	public DateTime? TimeBegin { get; set; }
	public DateTime? TimeEnd { get; set; }
	public string VehicleRegistrationIdentification { get; set; } = "";
	public string LastVehicleNumberSign { get; set; } = "";
	public string LastVehicleType { get; set; } = "";
}
