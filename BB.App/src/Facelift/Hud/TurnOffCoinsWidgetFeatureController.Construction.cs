using System.Linq;
using BB.Features.Utils;

namespace BB.App.Facelift.Hud
{
    public partial class TurnOffCoinsWidgetFeatureController
    {
        /// <summary>
        /// The lobby hides the coins widget; the store and the daily bonus, which spend or pay
        /// coins, show it while they are open.
        /// </summary>
        public TurnOffCoinsWidgetFeatureController(ISceneHolder sceneHolder)
        {
            _sceneHolder = sceneHolder;
            _featuresUsingCoins = new[] { FeatureSceneType.StoreFront, FeatureSceneType.DailyBonus };
        }

        /// <summary>
        /// A closing feature that showed the widget hands it back to the current scene's rule.
        /// </summary>
        private void OnFeatureClosed(FeatureSceneType featureScene)
        {
            if (_featuresUsingCoins.Contains(featureScene))
                ChangeCoinsWidgetVisibility();
        }
    }
}
