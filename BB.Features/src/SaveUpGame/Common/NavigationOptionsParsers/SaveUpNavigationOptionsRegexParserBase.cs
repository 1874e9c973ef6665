/*
 * Matches the options string against a Regex built once per parser. On success the subclass builds
 * SaveUpData from the match.
 */
using System.Text.RegularExpressions;

namespace BB.Features.SaveUpGame.Common.NavigationOptionsParsers
{
    public abstract class SaveUpNavigationOptionsRegexParserBase : SaveUpNavigationOptionsMinigameParserBase
    {
        private readonly Regex _regex;

        protected abstract SaveUpData Parse(int id, Match match);
        
        protected SaveUpNavigationOptionsRegexParserBase(SaveUpGameType currentGameType, string regex) : base(currentGameType)
        {
            _regex = new Regex(regex);
        }

        protected override bool TryParse(int id, string options, out SaveUpData data)
        {
            // The match succeeds on any substring unless the pattern is anchored with ^ and $.
            var match = _regex.Match(options);

            if (!match.Success)
            {
                data = null;
                return false;
            }

            // Any successful match counts as parsed, whatever Parse returns.
            data = Parse(id, match);
            return true;
        }
    }
}
