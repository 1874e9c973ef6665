using System;
using System.Collections.Generic;
using System.Linq;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API.Localization
{
    /// <summary>
    /// Names of the states of <see cref="Nation"/>, one key per state; the default text is the
    /// state's name as the enum gives it.
    /// </summary>
    public static class locNations
    {
        private static readonly Dictionary<Nation, bbLoc> items = Enum.GetValues<Nation>()
            .Distinct()
            .ToDictionary(n => n, n => new bbLoc("nation-" + n, n.ToString(), bbLocalizationPriority.Normal, "název státu"));

        public static bbLoc Get(Nation nation) => items.TryGetValue(nation, out var loc) ? loc : items[Nation.Undefined];

        /// <summary>
        /// The state of an ISO 3166-1 alpha-2 code; null for an unknown code.
        /// </summary>
        public static bbLoc? GetByAlpha2(string alpha2Code)
        {
            var nation = NationExtensions.FromAlpha2Code(alpha2Code);
            return nation == Nation.Undefined ? null : Get(nation);
        }
    }
}
