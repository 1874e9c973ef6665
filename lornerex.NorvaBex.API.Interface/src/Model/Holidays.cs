namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One day off of a country's calendar (or of a company's overrides, Custom).
/// </summary>
public class Holiday
{
	public DateTime Date { get; set; }
	public string Region { get; set; } = "";
	public string Name { get; set; } = "";
	public string NameEn { get; set; } = "";
	public bool Weekly { get; set; }
	public bool Custom { get; set; }
}

/// <summary>
/// A country of the holiday calendar: its regions (code to name) and the years it covers.
/// </summary>
public class HolidayCountry
{
	public string Code { get; set; } = "";
	public List<string> Regions { get; set; } = new();
	public Dictionary<string, string> RegionNames { get; set; } = new();
	public int YearFrom { get; set; }
	public int YearTo { get; set; }
}

/// <summary>
/// A company's change to a country's calendar: an added or removed day, or a removed weekly day.
/// </summary>
public class HolidayOverride
{
	public DateTime Date { get; set; }
	public HolidayOverrideKind Kind { get; set; }
	public string Name { get; set; } = "";
	public string Region { get; set; } = "";
	public DayOfWeek Weekday { get; set; }
}

public class HolidayCountryOverrides
{
	public string Country { get; set; } = "";
	public List<HolidayOverride> Overrides { get; set; } = new();
}

/// <summary>
/// The company's holiday overrides of all countries, stored as one object.
/// </summary>
public class Holidays
{
	[DBIdentity]
	public string Identity { get; set; } = nameof(Holidays);

	[DB]
	public List<HolidayCountryOverrides> Countries { get; set; } = new();

	/// <summary>
	/// Where the object is kept (set by the store's caller).
	/// </summary>
	public string Url { get; set; } = "";

	public HolidayCountryOverrides? Find(string country)
		=> Countries.FirstOrDefault(c => string.Equals(c.Country, country, StringComparison.OrdinalIgnoreCase));

	public HolidayCountryOverrides GetOrCreate(string country)
	{
		var c = Find(country);
		if (c == null)
		{
			c = new HolidayCountryOverrides { Country = country };
			Countries.Add(c);
		}
		return c;
	}
}
