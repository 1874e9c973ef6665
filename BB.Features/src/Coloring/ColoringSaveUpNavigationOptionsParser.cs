/*
 * Turns parsed navigation options for the coloring save-up game into ColoringSaveUpData. It reads
 * an optional integer pack id under "pid" and an optional gallery user id under "gui".
 */
namespace BB.Features.Coloring
{
    using System.Collections.Generic;
    using BB.Features.SaveUpGame;
    using BB.Features.SaveUpGame.Common.NavigationOptionsParsers;

    public class ColoringSaveUpNavigationOptionsParser : SaveUpNavigationOptionsDictionaryParserBase
    {
        private const string NavigationOptionNamePackId = "pid";
        private const string NavigationOptionNameGalleryUserId = "gui";

        /// <summary>
        /// The coloring game type and the ',' and ':' characters are handed to the dictionary
        /// parser base.
        /// </summary>
        public ColoringSaveUpNavigationOptionsParser()
            : base(SaveUpGameType.Coloring, ',', ':')
        { }

        /// <summary>
        /// Never rejects input. A missing or non-numeric "pid" leaves PackId null, so "12" gives 12
        /// and "abc" gives null. A missing "gui" leaves GalleryUserId null.
        /// </summary>
        protected override bool TryParse(
            int id,
            IReadOnlyDictionary<string, string> options,
            out SaveUpData data)
        {
            int? packId = null;
            var galleryUserId = default(string);

            if (TryGetInt(options, NavigationOptionNamePackId, out int packIdInt))
            {
                packId = packIdInt;
            }

            options.TryGetValue(NavigationOptionNameGalleryUserId, out galleryUserId);

            data = new ColoringSaveUpData(id, packId, galleryUserId);
            return true;
        }

        private static bool TryGetInt(IReadOnlyDictionary<string, string> options, string key, out int value)
        {
            // The out value has to be assigned before the early return; a failed int.TryParse also
            // leaves it at 0.
            value = 0;

            if (!options.TryGetValue(key, out var valueString))
            {
                return false;
            }

            return int.TryParse(valueString, out value);
        }
    }
}
