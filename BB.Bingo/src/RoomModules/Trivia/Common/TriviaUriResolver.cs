/*
 * Maps a question image id to its package URI under the configured trivia assets location.
 */
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Features.Resources.Remote.Models;
using Core;
using DynamicConfig;

namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal class TriviaUriResolver : ITriviaUriResolver
    {
        private readonly ITriviaPathsResolver _triviaPathsResolver;

        public TriviaUriResolver(ITriviaPathsResolver triviaPathsResolver)
        {
            _triviaPathsResolver = triviaPathsResolver;
        }

        public string ResolveQuestionImageAssetUri(int id)
        {
            string additionalAssetsPath = _triviaPathsResolver.ResolveAdditionalAssetsPath();
            // For id 42 this yields the additional assets path followed by /42/package.bip.
            return $"{additionalAssetsPath}/{id}/package.bip";
        }
    }
}
