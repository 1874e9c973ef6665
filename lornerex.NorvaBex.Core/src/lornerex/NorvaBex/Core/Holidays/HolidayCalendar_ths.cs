/*
 * Loads per-country holiday tables from embedded JSON resources and, optionally, JSON files in a
 * folder, then answers date-range queries against them with caller-supplied overrides. ReadFile
 * parses each source into a CountryData keyed by upper-case country code, and Load swaps the
 * finished dictionary in under a lock. Every public query first calls EnsureLoaded, so the first
 * query triggers a load from embedded resources only. GetHolidays is the core query; IsHoliday and
 * GetHolidayDays are thin wrappers that reuse its filtering, override handling and sorting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using lornerex.NorvaBex.API.Interface;
namespace lornerex.NorvaBex.Core.Holidays
{
    public class HolidayCalendar_ths
    {
        /// <summary>
        /// Parsed contents of one holiday file. Holidays is sorted by date, and all entries for one
        /// day share one list, which lets GetHolidays stop scanning once it passes the end of the
        /// range.
        /// </summary>
        private class CountryData
        {
            public string Code = string.Empty;
            public string Generated = string.Empty;
            public int YearFrom;
            public int YearTo;
            public List<string> Regions = new List<string>();
            public Dictionary<string, string> RegionNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public SortedDictionary<DateTime, List<Holiday>> Holidays = new SortedDictionary<DateTime, List<Holiday>>();
        }
        /// <summary>
        /// Serializes Load; queries read countries without taking it, and Load only ever assigns a
        /// fully built dictionary.
        /// </summary>
        private readonly object syncRoot = new object();
        private Dictionary<string, CountryData> countries = new Dictionary<string, CountryData>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Set only after the new dictionary is in place; until then EnsureLoaded calls Load with
        /// no folder.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Shared instance; the implicit public constructor still allows other instances, each with
        /// its own loaded state and data.
        /// </summary>
        private static readonly HolidayCalendar_ths current = new HolidayCalendar_ths();
        public static HolidayCalendar_ths Current => current;
        public IReadOnlyList<string> Countries
        {
            get
            {
                EnsureLoaded();
                // Keys are the upper-case codes produced by ReadFile, sorted with the default
                // string comparer.
                return countries.Keys.OrderBy((string a) => a).ToList();
            }
        }
        /// <summary>
        /// Returns copies of each country's region list with a display name per region, falling
        /// back to the region code itself when the file gave no name; YearFrom and YearTo are 0 for
        /// a file with no years.
        /// </summary>
        public List<HolidayCountry> GetCountries()
        {
            EnsureLoaded();
            return countries.Values
                .OrderBy((CountryData a) => a.Code, StringComparer.Ordinal)
                .Select((CountryData a) => new HolidayCountry
                {
                    Code = a.Code,
                    Regions = a.Regions.ToList(),
                    RegionNames = a.Regions.ToDictionary((string b) => b, (string b) => (!a.RegionNames.TryGetValue(b, out var value)) ? b : value),
                    YearFrom = a.YearFrom,
                    YearTo = a.YearTo
                }).ToList();
        }
        /// <summary>
        /// A null or unknown country gives an empty array; otherwise the stored list itself is
        /// returned.
        /// </summary>
        public IReadOnlyList<string> Regions(string? country)
        {
            EnsureLoaded();
            if (!countries.TryGetValue(country ?? string.Empty, out var value))
            {
                return Array.Empty<string>();
            }
            return value.Regions;
        }
        /// <summary>
        /// Returns an empty string, not null, for an unknown country.
        /// </summary>
        public string? Generated(string? country)
        {
            EnsureLoaded();
            return countries.TryGetValue(country ?? string.Empty, out var value) ? value.Generated : string.Empty;
        }
        /// <summary>
        /// Returns holidays from from to to inclusive, compared by date only, for one country and
        /// region. The result combines stored entries that survive removal overrides, generated
        /// weekly custom entries and one-off custom dates, sorted by date then region. An unknown
        /// country still yields the custom entries from overrides.
        /// </summary>
        public List<Holiday> GetHolidays(string? country, string? region, DateTime from, DateTime to, bool includeWeekly = false, IEnumerable<HolidayOverride>? overrides = null)
        {
            EnsureLoaded();
            List<Holiday> list = new List<Holiday>();
            from = from.Date;
            to = to.Date;
            // A reversed range returns an empty list before any override is looked at.
            if (to < from)
            {
                return list;
            }
            string key = (country ?? string.Empty).ToUpperInvariant();
            region = region ?? string.Empty;
            countries.TryGetValue(key, out var value);
            // hashSet holds dates removed outright, hashSet2 weekdays whose stored weekly entries
            // are hidden, list2 one-off custom dates and list3 weekly custom rules.
            HashSet<DateTime> hashSet = new HashSet<DateTime>();
            HashSet<DayOfWeek> hashSet2 = new HashSet<DayOfWeek>();
            List<HolidayOverride> list2 = new List<HolidayOverride>();
            List<HolidayOverride> list3 = new List<HolidayOverride>();
            if (overrides != null)
            {
                foreach (HolidayOverride item in overrides)
                {
                    // An override with an empty region applies to every requested region; one with
                    // a region applies only when it equals the requested region, ignoring case.
                    if (!RegionMatches(item.Region ?? string.Empty, region))
                    {
                        continue;
                    }
                    switch (item.Kind)
                    {
                        case HolidayOverrideKind.Remove:
                            hashSet.Add(item.Date.Date);
                            continue;
                        case HolidayOverrideKind.RemoveWeekday:
                            hashSet2.Add(item.Weekday);
                            continue;
                        case HolidayOverrideKind.Weekly:
                            list3.Add(item);
                            continue;
                    }
                    // Any kind other than the three handled above is treated as a single extra
                    // date.
                    list2.Add(item);
                }
            }
            if (value != null)
            {
                foreach (KeyValuePair<DateTime, List<Holiday>> entry in value.Holidays)
                {
                    // Because the dictionary is sorted, early dates are skipped and the loop ends
                    // at the first date past to.
                    if (entry.Key < from)
                    {
                        continue;
                    }
                    if (entry.Key > to)
                    {
                        break;
                    }
                    // A Remove override drops every stored entry on that date, but one-off custom
                    // dates from list2 for the same day are still added later.
                    if (hashSet.Contains(entry.Key))
                    {
                        continue;
                    }
                    foreach (Holiday item2 in entry.Value)
                    {
                        if (!RegionMatches(item2.Region, region))
                        {
                            continue;
                        }
                        // Stored weekly entries appear only when includeWeekly is set and their
                        // weekday was not removed; removed weekdays do not affect the weekly rules
                        // in list3.
                        if (item2.Weekly)
                        {
                            if (!includeWeekly || hashSet2.Contains(entry.Key.DayOfWeek))
                            {
                                continue;
                            }
                        }
                        list.Add(item2);
                    }
                }
            }
            if (includeWeekly)
            {
                foreach (HolidayOverride item3 in list3)
                {
                    // Advances to the first matching weekday on or after from, in at most six
                    // steps. Example: from on a Wednesday with Weekday Friday starts two days
                    // later and then steps by seven days while on or before to, so a range ending
                    // that Thursday adds nothing.
                    DateTime dateTime = from;
                    while (dateTime.DayOfWeek != item3.Weekday)
                    {
                        dateTime = dateTime.AddDays(1.0);
                    }
                    while (dateTime <= to)
                    {
                        list.Add(new Holiday
                        {
                            Date = dateTime,
                            Region = (item3.Region ?? string.Empty),
                            Name = (item3.Name ?? string.Empty),
                            NameEn = string.Empty,
                            Weekly = true,
                            Custom = true
                        });
                        dateTime = dateTime.AddDays(7.0);
                    }
                }
            }
            foreach (HolidayOverride item4 in list2)
            {
                // One-off dates lose their time of day, and those outside the range are dropped.
                DateTime date = item4.Date.Date;
                if (!(date < from) && !(date > to))
                {
                    list.Add(new Holiday
                    {
                        Date = date,
                        Region = (item4.Region ?? string.Empty),
                        Name = (item4.Name ?? string.Empty),
                        NameEn = string.Empty,
                        Weekly = false,
                        Custom = true
                    });
                }
            }
            // Ties on date are ordered by region with ordinal comparison, so entries with an empty
            // region come first.
            list.Sort((Holiday a, Holiday b) => (a.Date != b.Date) ? a.Date.CompareTo(b.Date) : string.CompareOrdinal(a.Region, b.Region));
            return list;
        }
        /// <summary>
        /// An empty holiday region a matches any requested region; otherwise the two must be equal
        /// ignoring case. Example: stored "" matches requested "X", but stored "X" does not match
        /// requested "", so an empty requested region yields only region-less entries.
        /// </summary>
        private static bool RegionMatches(string a, string b)
        {
            if (!(a == string.Empty))
            {
                return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
            }
            return true;
        }
        public bool IsHoliday(string? country, string? region, DateTime date, bool includeWeekly = false, IEnumerable<HolidayOverride>? overrides = null)
        {
            // Runs GetHolidays over the single day of date and reports whether anything survived
            // the filters.
            return GetHolidays(country, region, date.Date, date.Date, includeWeekly, overrides).Count > 0;
        }
        /// <summary>
        /// Collapses the GetHolidays results to distinct dates, so several holidays on one day
        /// count once.
        /// </summary>
        public HashSet<DateTime> GetHolidayDays(string? country, string? region, DateTime from, DateTime to, bool includeWeekly = false, IEnumerable<HolidayOverride>? overrides = null)
        {
            HashSet<DateTime> hashSet = new HashSet<DateTime>();
            foreach (Holiday holiday in GetHolidays(country, region, from, to, includeWeekly, overrides))
            {
                hashSet.Add(holiday.Date);
            }
            return hashSet;
        }
        /// <summary>
        /// Builds a fresh dictionary from embedded resources whose names match a fixed prefix and
        /// suffix, then from matching files in folder when it exists. A later source with the same
        /// country code replaces an earlier one, so folder files override embedded data. The result
        /// replaces the whole previous set, so countries loaded earlier but absent now disappear.
        /// </summary>
        public void Load(string? folder = null)
        {
            lock (syncRoot)
            {
                Dictionary<string, CountryData> dictionary = new Dictionary<string, CountryData>(StringComparer.OrdinalIgnoreCase);
                Assembly assembly = typeof(HolidayCalendar_ths).Assembly;
                string[] manifestResourceNames = assembly.GetManifestResourceNames();
                foreach (string text in manifestResourceNames)
                {
                    if (text.StartsWith(d.hb.돏뎽(), StringComparison.Ordinal) && text.EndsWith(d.hb.돏돬(), StringComparison.OrdinalIgnoreCase))
                    {
                        using Stream stream = assembly.GetManifestResourceStream(text);
                        if (stream == null)
                        {
                            continue;
                        }
                        CountryData data = ReadFile(stream);
                        if (data != null)
                        {
                            dictionary[data.Code] = data;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                {
                    string[] files = Directory.GetFiles(folder, d.hb.돏델());
                    foreach (string text2 in files)
                    {
                        // A folder file that fails to open or parse is reported and skipped, and
                        // the remaining files still load.
                        try
                        {
                            using FileStream stream2 = File.OpenRead(text2);
                            CountryData data2 = ReadFile(stream2);
                            if (data2 != null)
                            {
                                dictionary[data2.Code] = data2;
                            }
                        }
                        catch (Exception ex)
                        {
                            lornerex.App.bbApp.Progress.WriteError(d.hb.돏뎳() + Path.GetFileName(text2) + d.hb.돏덹() + ex.Message, string.Empty, ConsoleColor.Red);
                        }
                    }
                }
                countries = dictionary;
                loaded = true;
            }
        }
        private void EnsureLoaded()
        {
            if (!loaded)
            {
                Load();
            }
        }
        /// <summary>
        /// Returns null when the JSON is empty or has no country code, and Load then skips that
        /// source.
        /// </summary>
        private static CountryData ReadFile(Stream? stream)
        {
            HolidayFile holidayFile = JsonSerializer.Deserialize<HolidayFile>(stream);
            if (holidayFile == null || string.IsNullOrEmpty(holidayFile.Country))
            {
                return null;
            }
            CountryData data = new CountryData
            {
                Code = holidayFile.Country.ToUpperInvariant(),
                Generated = holidayFile.Generated,
                YearFrom = ((holidayFile.Years.Count > 0) ? holidayFile.Years.Min() : 0),
                YearTo = ((holidayFile.Years.Count > 0) ? holidayFile.Years.Max() : 0),
                Regions = holidayFile.Subdivisions.ToList(),
                RegionNames = new Dictionary<string, string>(holidayFile.SubdivisionNames ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase)
            };
            foreach (HolidayFileEntry holiday in holidayFile.Holidays)
            {
                // Entries whose date string does not parse with the fixed format are skipped
                // without any report.
                if (DateTime.TryParseExact(holiday.Date, d.hb.돏뎺(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var result))
                {
                    Holiday item = new Holiday
                    {
                        Date = result.Date,
                        Region = (holiday.Subdiv ?? string.Empty),
                        Name = (holiday.Name ?? string.Empty),
                        NameEn = (holiday.NameEn ?? string.Empty),
                        Weekly = holiday.Weekly,
                        Custom = false
                    };
                    if (!data.Holidays.TryGetValue(item.Date, out var value))
                    {
                        value = (data.Holidays[item.Date] = new List<Holiday>());
                    }
                    value.Add(item);
                }
            }
            // Regions is cut down to the subdivisions that at least one holiday refers to,
            // ignoring case. Example: subdivisions ["A", "B"] with holidays only for "a" leave
            // Regions as ["A"].
            HashSet<string> usedRegions = new HashSet<string>(from h in data.Holidays.Values.SelectMany((List<Holiday> l) => l)
                                                              where h.Region != string.Empty
                                                              select h.Region, StringComparer.OrdinalIgnoreCase);
            data.Regions = data.Regions.Where((string r) => usedRegions.Contains(r)).ToList();
            return data;
        }
    }
}
