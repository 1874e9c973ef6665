/*
 * Turns a key/value options string into a dictionary and hands it to the subclass's
 * dictionary-based TryParse. The base class checks the game type before this runs.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Utils;

namespace BB.Features.SaveUpGame.Common.NavigationOptionsParsers
{
    public abstract class SaveUpNavigationOptionsDictionaryParserBase : SaveUpNavigationOptionsMinigameParserBase
    {
        private readonly char _itemsSeparator;
        private readonly char _keyValueSeparator;

        protected abstract bool TryParse(int id, IReadOnlyDictionary<string, string> options, out SaveUpData data);

        protected SaveUpNavigationOptionsDictionaryParserBase(
            SaveUpGameType currentGameType,
            char itemsSeparator=',',
            char keyValueSeparator=':')
            : base(currentGameType)
        {
            _itemsSeparator = itemsSeparator;
            _keyValueSeparator = keyValueSeparator;
        }

        /// <summary>
        /// Example with the default separators: "a:1, b:2,c,a:9" splits into four items. Each item
        /// is trimmed and split on ':'. "c" is dropped because it does not have two parts, and the
        /// repeated key a is removed before ToDictionary, which would otherwise throw. The result
        /// has keys a and b. Only whole items are trimmed, so "a : 1" gives key "a " and value "
        /// 1", and "a:1:2" is dropped.
        /// </summary>
        protected override bool TryParse(int id, string options, out SaveUpData data)
        {
            var nameValue =
                options.Split(new[] {_itemsSeparator}, System.StringSplitOptions.RemoveEmptyEntries)
                    .Select(v => v.Trim().Split(_keyValueSeparator))
                    .Where(vs => vs.Length == 2)
                    .DistinctBy(vs => vs[0])
                    .ToDictionary(vs => vs[0], vs => vs[1]);

            // With no usable pair the method fails without consulting the subclass.
            if (nameValue.Count == 0)
            {
                data = null;
                return false;
            }
        
            return TryParse(id, nameValue, out data);
        }
    }
}
