/*
 * Turns deep link key/value data into a SceneInfo when the data names a scene that GameLinkAction
 * supports for deep links. The scene is combined with an optional asset through the injected
 * converter. Any other input yields false with a null result.
 */
using System.Collections.Generic;
using BB.Features.DeepLinks.Common;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.GameLinks;

namespace BB.Features.DeepLinks.Scenes
{
    public class SceneLinkParser : IDeepLinkParser
    {
        private const string AssetParamKey = "asset";
        private const string SceneParamKey = "scene";

        private readonly IGameLinkActionConverter _gameLinkActionConverter;

        public SceneLinkParser(IGameLinkActionConverter gameLinkActionConverter)
        {
            _gameLinkActionConverter = gameLinkActionConverter;
        }

        public bool TryParse(IReadOnlyDictionary<string, string> data, out DeepLinkInfoBase result)
        {
            if (!data.ContainsKey(SceneParamKey))
            {
                result = null;
                return false;
            }

            var sceneName = data[SceneParamKey];
            if (!GameLinkAction.IsSupportedByDeeplink(sceneName))
            {
                result = null;
                return false;
            }

            // The asset key is optional. When it is absent, assetName stays null and is still
            // passed to the converter.
            data.TryGetValue(AssetParamKey, out var assetName);
            
            // The scene name is lowercased only for conversion. The support check above sees the
            // name exactly as it was given.
            result = new SceneInfo
            {
                GameLinkAction = _gameLinkActionConverter.Convert(assetName, sceneName.ToLower())
            };
            return true;
        }
    }
}
