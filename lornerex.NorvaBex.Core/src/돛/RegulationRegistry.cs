/*
 * Works out which driver regulations apply to a driver by combining the driver's own entries with
 * the company's defaults. A country code is mapped through the dpt table to a time-zone ID and
 * turned into a fallback pair of week-scope regulations. 덷(Driver, Company) returns the driver's
 * own regulations first, with any blank time zone filled in, followed by company defaults the
 * driver does not already hold. A default counts as already held when its registry-normalized name
 * and its scope both match. When a company has no defaults of its own, the country-derived pair
 * takes their place.
 */
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace 돛 {
    internal static class RegulationRegistry {
        private const string dpr = "561";

        private const string dps = "2002_15_ES";

        public static bbVersionText dpp = new bbVersionText(d.hb.뎓돛(), d.hb.뎓돇(), d.hb.뎓돖(), bbLocalizationPriority.Community, d.hb.뎓뎜());

        /// <summary>
        /// Fixed UTC start time given to every regulation that 덷(string, string) creates.
        /// </summary>
        public static readonly DateTime dpq = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>All regulations (the registry's entries), as the older core's start loads them.</summary>
        public static IEnumerable<Norm> 돛() => global::돎.EvaluationTypeRegistry.돛();

        /// <summary>
        /// Maps a trimmed, upper-cased country code to the time-zone ID that 덷(string) stamps on
        /// its two entries; codes not listed get the d.hb.돏() fallback.
        /// </summary>
        private static readonly Dictionary<string, string> dpt = new Dictionary<string, string>
        {
            [d.hb.뎓뎡()] = d.hb.뎓뎙(),
            [d.hb.뎓덳()] = d.hb.뎓뎙(),
            [d.hb.뎓뎛()] = d.hb.뎓뎙(),
            [d.hb.돛덿()] = d.hb.뎓돏(),
            [d.hb.뎓돀()] = d.hb.뎓뎚(),
            [d.hb.돛뎜()] = d.hb.뎓뎚(),
            [d.hb.뎓뎓()] = d.hb.뎓뎚(),
            [d.hb.뎓덵()] = d.hb.뎓뎚(),
            [d.hb.뎓돒()] = d.hb.뎓뎚(),
            [d.hb.돛뎓()] = d.hb.뎓뎚(),
            [d.hb.돛돒()] = d.hb.뎓뎚(),
            [d.hb.뎓돔()] = d.hb.뎓뎚(),
            [d.hb.돛돢()] = d.hb.뎓뎚(),
            [d.hb.뎓돢()] = d.hb.뎓뎚(),
            [d.hb.돛덹()] = d.hb.뎓뎚(),
            [d.hb.돛뎫()] = d.hb.뎓뎚(),
            [d.hb.뎓뎴()] = d.hb.뎓뎚(),
            [d.hb.뎓뎽()] = d.hb.뎓뎚(),
            [d.hb.뎓돬()] = d.hb.뎓뎚(),
            [d.hb.뎓델()] = d.hb.뎓뎚(),
            [d.hb.돛뎧()] = d.hb.뎓뎚(),
            [d.hb.뎓뎳()] = d.hb.뎓뎚(),
            [d.hb.돛뎥()] = d.hb.뎓뎚(),
            [d.hb.뎓덹()] = d.hb.뎓뎚(),
            [d.hb.돛뎝()] = d.hb.뎓뎚(),
            [d.hb.뎓뎺()] = d.hb.뎓뎚(),
            [d.hb.돛뎾()] = d.hb.뎓뎚(),
            [d.hb.뎓독()] = d.hb.뎓뎚(),
            [d.hb.뎓돤()] = d.hb.뎓뎚(),
            [d.hb.뎓뎔()] = d.hb.뎓뎚(),
            [d.hb.돛뎭()] = d.hb.뎓뎚(),
            [d.hb.뎓뎫()] = d.hb.뎓뎚(),
            [d.hb.뎓뎇()] = d.hb.뎓뎚(),
            [d.hb.뎓돌()] = d.hb.뎓뎚(),
            [d.hb.돛돏()] = d.hb.뎓덿(),
            [d.hb.돛덵()] = d.hb.뎓덿(),
            [d.hb.뎓돣()] = d.hb.뎓덿(),
            [d.hb.뎓뎵()] = d.hb.뎓덿(),
            [d.hb.돛돤()] = d.hb.뎓덿(),
            [d.hb.돛뎨()] = d.hb.뎓덿(),
            [d.hb.돛돝()] = d.hb.뎓덿(),
            [d.hb.돛데()] = d.hb.뎓덿(),
            [d.hb.돛덼()] = d.hb.뎓덿(),
            [d.hb.돛뎣()] = d.hb.뎓뎨(),
            [d.hb.돛돪()] = d.hb.뎓돝(),
            [d.hb.돛뎚()] = d.hb.뎓뎹(),
            [d.hb.뎓뎧()] = d.hb.뎓뎣()
        };

        public static List<DriverRegulation> 덷(string countryCode) {
            // A null code becomes the fallback string before Trim, so the normalizing below cannot
            // throw; the normalized code is used both for the lookup and for the registry search
            // in 돎(string).
            string text = (countryCode ?? d.hb.돏()).Trim().ToUpperInvariant();
            string text2 = (dpt.TryGetValue(text, out var value) ? value : d.hb.돏());
            // Always exactly two entries, both sharing time zone text2: the regulation named by
            // d.hb.뎚뎗() and the one 돎(string) finds for the country.
            return new List<DriverRegulation>
            {
                덷(d.hb.뎚뎗(), text2),
                덷(돎(text), text2)
            };
        }

        public static List<DriverRegulation> 덷(Driver a, Company company) {
            // Time zone used to fill in the driver's own regulations that lack one.
            string text = 돛(a, company);
            List<DriverRegulation> list = new List<DriverRegulation>();
            // Null Regulations is treated as empty; entries that already have a time zone are
            // added as the same instance, and the rest are added as copies.
            foreach (DriverRegulation regulation in a.Regulations ?? new List<DriverRegulation>()) {
                list.Add(string.IsNullOrEmpty(regulation.TimeZoneID) ? 덷(regulation, text) : regulation);
            }

            // Company defaults go after the driver's own entries, so the driver's entries always
            // come first.
            list.AddRange(돎(a, company));
            return list;
        }

        public static List<DriverRegulation> 돎(Driver a, Company company) {
            // Names are normalized through the registry first, so a default is skipped when it
            // maps to the same regulation and scope as a driver entry, even if the raw names
            // differ.
            HashSet<(string, RegulationScope)> driverRegulationKeys = new HashSet<(string, RegulationScope)>((a.Regulations ?? new List<DriverRegulation>()).Select((DriverRegulation r) => (돛(r.RegulationName), r.RegulationScope)));
            List<DriverRegulation> list = new List<DriverRegulation>();
            foreach (DriverRegulation item in 덷(company)) {
                if (!driverRegulationKeys.Contains((돛(item.RegulationName), item.RegulationScope))) {
                    // Defaults take the driver's time zone only if the driver has one; otherwise
                    // they keep their own.
                    list.Add(string.IsNullOrEmpty(a.TimeZoneID) ? item : 덷(item, a.TimeZoneID));
                }
            }

            return list;
        }

        private static List<DriverRegulation> 덷(Company company) {
            // A null company, a null list and an empty list all fall back to the country-derived
            // pair.
            if ((company?.DefaultRegulations?.Count ?? 0) <= 0) {
                return 덷(company?.CountryCode);
            }

            // Returns the company's own list instance, not a copy.
            return company.DefaultRegulations;
        }

        private static string 돛(Driver a, Company company) {
            if (!string.IsNullOrEmpty(a.TimeZoneID)) {
                return a.TimeZoneID;
            }

            // Without a driver time zone, the first company default that has one supplies it; if
            // none does, the fallback string is used.
            return 덷(company).FirstOrDefault((DriverRegulation r) => !string.IsNullOrEmpty(r.TimeZoneID))?.TimeZoneID ?? d.hb.돏();
        }

        private static DriverRegulation 덷(DriverRegulation a, string b) {
            // Builds a new object, so regulations shared with the driver or company are never
            // changed.
            return new DriverRegulation {
                Time = a.Time,
                TimeZoneID = b,
                RegulationName = a.RegulationName,
                RegulationScope = a.RegulationScope
            };
        }

        private static string 돎(string a) {
            // An empty code skips the scan; otherwise the first WorkingTimeGroup norm whose 돎() is
            // true and whose 덷() equals the code supplies the name, else d.hb.뎓돎() is used.
            if (a.Length > 0) {
                foreach (Norm item in global::돎.EvaluationTypeRegistry.돛()) {
                    if (item.뎡() is global::돖.WorkingTimeGroup && item.돎() && item.덷() == a) {
                        return item.돇();
                    }
                }
            }

            return d.hb.뎓돎();
        }

        private static string 돛(string a) {
            // An unknown name falls back to the d.hb.뎚뎗() entry; a null anywhere in the chain
            // yields the fallback string.
            return (global::돎.EvaluationTypeRegistry.돛(a) ?? global::돎.EvaluationTypeRegistry.돛(d.hb.뎚뎗()))?.뎜()?.덷() ?? d.hb.돏();
        }

        private static DriverRegulation 덷(string a, string b) {
            return new DriverRegulation {
                Time = dpq,
                TimeZoneID = b,
                RegulationName = a,
                RegulationScope = RegulationScope.DriverRegulation_Week
            };
        }
    }
}
