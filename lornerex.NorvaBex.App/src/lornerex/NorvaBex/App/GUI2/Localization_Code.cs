/*
 * Loads regulation definitions from the API once and answers lookups by name over that cached
 * array. RegulationsLoad fills the cache and Regulations exposes it. GetByName, GetGroup,
 * DescriptionText and CaptionText all scan that array, so they find entries only after a load has
 * completed.
 */
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using System;
using System.Reflection.Metadata.Ecma335;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace lornerex.NorvaBex.App.GUI2
{
    class Localization_Code
    {
        public static readonly bbLoc regItemCapt = new bbLoc("", "Pravidla a výjimky", bbLocalizationPriority.Default);

        public async Task RegulationsLoad()
        {
            // An empty result leaves the cache empty, so the next call fetches again; only a
            // non-empty array stops repeat requests.
            if (loaded?.Length > 0) return;

            var request = new API_RegulationsLoad_Request() { Token = bbMain.Token };
            var response = await bbMain.Api.RegulationsLoad(request);
           
            // If the response carries null, the Regulations getter throws from then on.
            loaded = response.Regulations;
        }

        private RegulationInfo[] loaded = Array.Empty<RegulationInfo>();

        public RegulationInfo[] Regulations { get => loaded ?? throw new InvalidOperationException("loaded missing"); }

        /// <summary>
        /// This is a linear scan. With duplicate names the first match wins, and no match gives
        /// null.
        /// </summary>
        public RegulationInfo? GetByName(string name)
        {
            foreach (var reg in Regulations)
            {
                if (reg.Name == name) return reg;
            }
            return null;
        }
        public RegulationGroup GetGroup(DriverRegulation dr)
        {
            var regulation = GetByName(dr.RegulationName);
            if (regulation == null) return RegulationGroup.Default;
            return regulation.Group;
        }

        public string DescriptionText(DriverRegulation regulation)
        {
            // Unknown names are shown raw with a marker, e.g. "X" becomes "X*".
            if (GetByName(regulation.RegulationName) == null) return regulation.RegulationName + "*";
            return locMessages.LocalizeNormName(regulation.RegulationName);
        }

        public string CaptionText(RegulationInfo reg)
        {
            if (GetByName(reg.Name) != null) return locMessages.LocalizeNormName(reg.Name);
            // For an unknown regulation, fall back to its own description, then to its bare name.
            if (!string.IsNullOrEmpty(reg.Description)) return reg.Description;
            return reg.Name;
        }
    }
}
