/*
 * Maps a remote resource id for a tournament ticker to the bundle that holds it. The bundle is the
 * theme's bingo_module path with the trailing ticker segment removed.
 */
using System.Text.RegularExpressions;
using BB.Features.Resources.Remote.BundleGenerators;

namespace BB.Features.PlayerTournament.BundleGenerators
{
    internal class PlayerTournamentRemoteResourceBundleGeneratorRule : IRemoteResourceBundleGeneratorRule
    {
        private const string GroupName = "ticker";

        private static readonly Regex Pattern =
            new Regex(@"(?<ticker>dynamic/features/tournament/themes/\d+/bingo_module)/ticker_\d+");

        public bool TryGenerate(string id, out string bundle)
        {
            var match = Pattern.Match(id);
            var result = match.Success;
            // The pattern isn't anchored, so it can match anywhere inside the id. For example,
            // ".../themes/12/bingo_module/ticker_3" yields ".../themes/12/bingo_module". When
            // there is no match, bundle is null.
            bundle = result ? match.Groups[GroupName].Value : default;

            return result;
        }
    }
}
