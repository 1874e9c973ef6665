/*
 * Holds per-machine custom settings: personal progressive, locked symbol and expanding wild
 * settings, the last keyed by int, each with a symbol map and hit zone.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class ExpandingWildSettingsDto
    {
        public string animInstance;
        public string hitAnimInstance;
        public int[] hitZone;
        public Dictionary<int, int> symbols;
    }

    public class CustomDto
    {
        public PersonalProgressiveSettingsDto ppSettings;
        public LockedSymbolsSettingsDto locked_symbols_settings;
        public Dictionary<int, ExpandingWildSettingsDto> expandingWildsSettings;
    }
}
