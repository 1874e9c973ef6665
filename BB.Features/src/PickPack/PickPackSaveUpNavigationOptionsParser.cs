/*
 * Turns save-up navigation options for the PickPack game type into PickPackSaveUpData, passing ','
 * and ':' to the base dictionary parser.
 */
using System.Collections.Generic;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common.NavigationOptionsParsers;

namespace BB.Features.PickPack
{
    public class PickPackSaveUpNavigationOptionsParser : SaveUpNavigationOptionsDictionaryParserBase
    {
        public PickPackSaveUpNavigationOptionsParser() : base(SaveUpGameType.PickPack, ',', ':')
        {
        }

        protected override bool TryParse(int id, IReadOnlyDictionary<string, string> options, out SaveUpData data)
        {
            // Fails with null data when dest is missing or is not a PickPackOpenSource value. The
            // match ignores case, and Enum.TryParse also accepts numeric strings.
            if (options.TryGetValue("dest", out string openSourceString) &&
                System.Enum.TryParse(openSourceString, true, out PickPackOpenSource openSource))
            {
                data = new PickPackSaveUpData(id, openSource);
                return true;
            }

            data = null;
            return false;
        }
    }
}
