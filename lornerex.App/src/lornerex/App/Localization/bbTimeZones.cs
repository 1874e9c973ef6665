using System;
using System.Collections.Generic;

namespace lornerex.App.Localization
{
	/// <summary>
	/// Windows (.NET) identifikátory časových pásem pro Evropu s jejich lokalizovanými
	/// popisy. Pro běh v .NET se používají přímo (<see cref="TimeZoneInfo.FindSystemTimeZoneById"/>),
	/// kolektor je .NET-specifický.
	/// </summary>
	/// <seealso href="https://docs.microsoft.com/en-us/previous-versions/windows/it-pro/windows-vista/cc749073(v=ws.10)">
	/// Microsoft - Default Time Zones</seealso>
	/// <seealso href="https://en.wikipedia.org/wiki/List_of_tz_database_time_zones">
	/// Seznam časových pásem dle Internet Assigned Numbers Authority (IANA)</seealso>
	public static class bbTimeZones
	{
		/// <summary>Format of a date and time shown in the user's time zone (day, month, year, hours and minutes).</summary>
		public const string DisplayFormat = "dd.MM.yyyy HH:mm";

		/// <summary>
		/// Identifikátory evropských časových pásem pro .NET (např. „Central Europe Standard Time").
		/// </summary>
		public static IReadOnlyList<string> EuropeIds
		{
			get
			{
				var ids = new List<string>();
				foreach (var (Id, _) in europe)
					ids.Add(Id);
				return ids;
			}
		}

		/// <summary>
		/// Vrací lokalizovaný popisek časového pásma ve tvaru
		/// „(UTC±hh:mm) {geografická předvolba}" (např. „(UTC+01:00) střední Evropa — Praha, Berlín").
		/// </summary>
		/// <param name="timeZoneId">Windows identifikátor pásma (např. „Central Europe Standard Time").</param>
		/// <param name="language">Jazyk (null = aktuální jazyk aplikace).</param>
		public static string GetDisplayName(string timeZoneId, string? language = null)
		{
			// An empty id means the machine's local zone.
			if (string.IsNullOrEmpty(timeZoneId))
				timeZoneId = TimeZoneInfo.Local.Id;

			foreach (var (id, preset) in europe)
			{
				// Ids match exactly and are case-sensitive.
				if (id != timeZoneId) continue;
				// A null preset marks plain UTC, which is shown without an offset or label.
				if (preset == null) return "UTC";
				return "(" + OffsetText(timeZoneId) + ") " + preset.GetText(language);
			}

			// Pásmo mimo náš seznam - fallback na systémový popisek (standardní display name).
			try
			{
				// Zones not in the list use the system display name, which is in the operating
				// system's language rather than the requested one; an unknown id returns the id
				// itself.
				return TimeZoneInfo.FindSystemTimeZoneById(timeZoneId).DisplayName;
			}
			catch
			{
				return timeZoneId;
			}
		}

		/// <summary>
		/// Offset pásma od UTC ve tvaru UTC+hh:mm (např. „UTC+01:00").
		/// </summary>
		private static string OffsetText(string timeZoneId)
		{
			try
			{
				// BaseUtcOffset leaves out daylight saving, so the label shows standard time all
				// year; Central Europe shows +01:00 in summer too.
				var offset = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId).BaseUtcOffset;
				var sign = offset < TimeSpan.Zero ? "-" : "+";
				// Hours and minutes take their absolute values so a negative offset such as -03:30
				// does not print a second minus sign.
				return $"UTC{sign}{Math.Abs(offset.Hours):00}:{Math.Abs(offset.Minutes):00}";
			}
			catch
			{
				// An id the system cannot resolve shows a bare "UTC" instead of throwing.
				return "UTC";
			}
		}

		#region Lokalizované názvy časových pásem pro Evropu

		private static readonly bbLoc LOC_West = new bbLoc("5aa89bc6-b245-432e-b633-99b4e9b86a30", "západní Evropa — Londýn, Dublin, Lisabon", bbLocalizationPriority.Ever, "název časového pásma UTC+0 v seznamu pásem");
		private static readonly bbLoc LOC_Central = new bbLoc("c39bed60-4bff-4deb-a138-47bf62dc7a2f", "střední Evropa — Praha, Berlín, Paříž, Varšava", bbLocalizationPriority.Ever, "název časového pásma UTC+1 v seznamu pásem");
		private static readonly bbLoc LOC_East = new bbLoc("e09da8e6-caee-4a99-b86a-a12cc9acd8b1", "východní Evropa — Helsinky, Atény, Kyjev", bbLocalizationPriority.Ever, "název časového pásma UTC+2 v seznamu pásem");
		private static readonly bbLoc LOC_Plus3 = new bbLoc("614adbb7-be51-42bd-b88d-12095d82a8ab", "Istanbul, Minsk, Moskva", bbLocalizationPriority.Ever, "název časového pásma UTC+3 v seznamu pásem");

		/// <summary>
		/// Evropská časová pásma: Windows identifikátor → lokalizovaný název.
		/// </summary>
		private static readonly (string Id, bbLoc? Preset)[] europe =
		{
			("UTC", null),
			("GMT Standard Time", LOC_West),
			("Central Europe Standard Time", LOC_Central),
			("FLE Standard Time", LOC_East),
			("Turkey Standard Time", LOC_Plus3),
		};

		#endregion
	}
}
