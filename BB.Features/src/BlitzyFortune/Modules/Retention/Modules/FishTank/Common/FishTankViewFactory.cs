/*
 * Builds the tank view, its main fish and its ordinary fish from resolver paths, and configures
 * them from the animation config loaded alongside. It returns the config with both views so the
 * caller can reuse its timing and fish settings.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views.Config;
using BB.Features.ResourceConfig;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Common
{
    internal class FishTankViewFactory : IFishTankViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IFishTankPathResolver _pathResolver;
        private readonly IResourceConfigLoader _configLoader;

        public FishTankViewFactory(IUiFactory uiFactory,
            IFishTankPathResolver pathResolver,
            IResourceConfigLoader configLoader)
        {
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _configLoader = configLoader;
        }

        public (IFishTankView, IMainFishView, FishTankAnimationConfig) CreateFishTankViewWithMainFish(
            FishTankSize fishTankSize,
            int initialFishCount)
        {
            // The config is loaded first because the main fish delay and each ordinary fish's gaze
            // and idle state come from it.
            var config = _configLoader.GetConfig<FishTankAnimationConfig>(_pathResolver.GetAnimationConfigPath());
            var view = _uiFactory.Create<IFishTankView>(_pathResolver.GetFishTankViewPath())!;
            view.SetFishTankSize(fishTankSize);
            view.SetFishCount(initialFishCount);

            var mainFish = _uiFactory.Create<IMainFishView>(_pathResolver.GetMainFishViewPath())!;
            mainFish!.SetDelayForFollowingAnimationsAfterFishJumpMs(config.DelayForFollowingAnimationsAfterFishJumpMs);

            // The main fish is attached before the ordinary fish are added.
            view.SetMainFish(mainFish);

            // The count passed in includes the main fish, so 4 fish give 3 ordinary ones; a count
            // of 0 gives -1, the loop does not run and an empty list is set.
            var ordinaryFishCount = initialFishCount - 1; // one fish is main fish
            AddOrdinaryFishes(ordinaryFishCount, view, config.OrdinaryFishes);
            return (view, mainFish, config);
        }

        /// <summary>
        /// Creates one view per ordinary fish from the same path and hands the whole list to the
        /// tank in one call. Fish i takes entry i of the config array, so the array must hold at
        /// least as many entries as ordinary fish or indexing throws.
        /// </summary>
        private void AddOrdinaryFishes(int ordinaryFishesCount,
            IFishTankView fishTankView,
            OrdinaryFishViewConfig[] ordinaryFishesConfig)
        {
            var list = new List<IOrdinaryFishView>();
            var path = _pathResolver.GetOrdinaryFishViewPath();
            for (var i = 0; i < ordinaryFishesCount; i++)
            {
                var fish = _uiFactory.Create<IOrdinaryFishView>(path);
                // The loop index picks the skin, so fish 0, 1, 2 get skins 0, 1, 2 in order.
                fish!.SetSkin(i);
                fish.SetGazeDirection(ordinaryFishesConfig[i].GazeDirection);
                fish.SetIdleState(ordinaryFishesConfig[i].IdleAnimationType);
                list.Add(fish);
            }

            fishTankView.SetOrdinaryFishes(list);
        }
    }
}
