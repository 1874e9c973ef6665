/*
 * Creates the daily bonus popup view, its fly-item views and its view config, taking every
 * location from the path resolver. The popup is built through the UI factory, and fly items
 * through the fly-item factory from one shared asset path. The config is read by the resource
 * config loader.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView;
using BB.Features.ResourceConfig;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Common
{
    
    internal class DailyBonusViewFactory : IDailyBonusViewFactory
    {
        private readonly IDailyBonusPathResolver _dailyBonusPathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly IResourceConfigLoader _configLoader;
        private readonly IFlyItemViewFactory _flyItemViewFactory;

        public DailyBonusViewFactory(IDailyBonusPathResolver dailyBonusPathResolver, IUiFactory uiFactory,
            IResourceConfigLoader configLoader, IFlyItemViewFactory flyItemViewFactory)
        {
            _dailyBonusPathResolver = dailyBonusPathResolver;
            _uiFactory = uiFactory;
            _configLoader = configLoader;
            _flyItemViewFactory = flyItemViewFactory;
        }

        public IDailyBonusView CreateDailyBonusView()
        {
            return _uiFactory.Create<IDailyBonusView>(_dailyBonusPathResolver.GetPopupPath() ,true);
        }
        
        /// <summary>
        /// Builds one view per config entry, in the same order and all from the same fly-item asset
        /// path. An empty config array yields an empty result, while a null array throws when
        /// Length is read.
        /// </summary>
        public IFlyItemView[] CreateFlyItemsViews<TView>(FlyItemViewConfig[] flyItemsConfigs) where TView : IFlyItemView
        {
            var path = _dailyBonusPathResolver.GetFlyItemViewPath();
            var flyItemsViewsCount = flyItemsConfigs.Length;
            var flyItemsViews = new IFlyItemView[flyItemsViewsCount];

            for (var i = 0; i < flyItemsViewsCount; i++)
            {
                // Each entry's own config carries that item's flight settings, so items from the
                // same asset can fly differently.
                flyItemsViews[i] = (IFlyItemView)_flyItemViewFactory.Create<TView>(path, flyItemsConfigs[i]);
            }

            return flyItemsViews;
        }

        public DailyBonusViewConfig CreateDailyBonusViewConfig()
        {
            // Reads the config.json under the skin folder and converts it to the view config type.
            return _configLoader.GetConfig<DailyBonusViewConfig>(_dailyBonusPathResolver.GetConfigPath());
        }
    }
}
