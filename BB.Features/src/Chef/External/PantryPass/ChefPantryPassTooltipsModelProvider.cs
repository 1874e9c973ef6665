/*
 * Builds and caches the list of pantry pass tooltips shown on the featured docks, and decides when
 * that list is rebuilt or hidden. The constructor subscribes to session updates, scene changes and
 * feature openings, and Dispose removes those subscriptions. GetTooltipsModel returns the cached
 * model and rebuilds it only on the first call or after a lobby session update set the rebuild
 * flag. Scene and feature handlers change the cached model in place by turning off ShouldShow on
 * its tooltips. The cached model and the flag are the state shared between the calls and the
 * handlers.
 */
using System;
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure;
using BB.Features.Communication;
using BB.Features.Communication.User;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Utils;
using BB.Utils;

namespace BB.Features.Chef.External.PantryPass
{
	internal class ChefPantryPassTooltipsModelProvider : IChefPantryPassTooltipsModelProvider, IDisposable
    {
        public ChefPantryPassTooltipsModelProvider(ISessionUpdateService sessionUpdateService, ISceneHolder sceneHolder, ChefSettings chefSettings)
        {
            _sessionUpdateService = sessionUpdateService;
            _sceneHolder = sceneHolder;
            _chefSettings = chefSettings;

            _sessionUpdateService.Updated += OnSessionUpdated;
            _sceneHolder.SceneChanged += OnSceneChanged;
            _sceneHolder.FeatureOpened += OnFeatureOpened;
        }

        public FeaturedDocksPantryPassTooltipsModel GetTooltipsModel(ChefGoldenPantryModel goldenPantryModel)
        {
            // The model is rebuilt only on the first call or when a lobby update asked for it.
            // Otherwise callers get the same instance, including any ShouldShow changes the event
            // handlers made.
            if (_lastTooltipsModel is null || _shouldShowFromStart)
            {
                _lastTooltipsModel = CreatePantryPassTooltipsModel(goldenPantryModel);
            }

            // The flag is cleared after every call, so one lobby update causes at most one
            // rebuild.
            _shouldShowFromStart = false;
            return _lastTooltipsModel;
        }

        public void Dispose()
        {
            _sessionUpdateService.Updated -= OnSessionUpdated;
            _sceneHolder.SceneChanged -= OnSceneChanged;
            _sceneHolder.FeatureOpened -= OnFeatureOpened;
        }

        private FeaturedDocksPantryPassTooltipsModel CreatePantryPassTooltipsModel(ChefGoldenPantryModel goldenPantryModel)
        {
            var expirationConfig = goldenPantryModel.TooltipsData.FeaturedDockExpirationConfig;
            // Passes ending before this moment get a tooltip however often one was already shown.
            // For example, with EachTimeShowingThresholdSeconds = 3600, a pass ending in 30
            // minutes always qualifies.
            var expiresAlwaysShowTime = Time.Now.AddSeconds(expirationConfig.EachTimeShowingThresholdSeconds);
            // Only active passes qualify. A pass ending later than the threshold still qualifies
            // while its show counter is below ShowingCount, for example count 2 against a limit of
            // 3. The query is lazy, so the counters are read when ToList runs at the end.
            var tooltips = goldenPantryModel.PantryPasses.Where(pantryPass =>
                pantryPass.IsActive && (pantryPass.EndTime < expiresAlwaysShowTime || _chefSettings.LobbyPantryPassTooltipsShowsCounter.GetCount(pantryPass.Id) < expirationConfig.ShowingCount))
                .Select(p => new ChefPantryPassTooltipModel(p.Id, p.EndTime, p.EndTime.AddSeconds(-expirationConfig.ShowingThresholdSeconds), expirationConfig.ShowingDurationMs));

            var benefit = goldenPantryModel.PantryPassBenefit;

            if (benefit is not null)
            {
                var benefitShowCount = _chefSettings.LobbyPantryPassTooltipsShowsCounter.GetCount(benefit.Id);
                ChefPantryPassTooltipModel benefitTooltip = null;

                // An active benefit uses the expiration config and counts down to EndTime. An
                // inactive one uses the ready-in config and counts down to CooldownTime.
                if (benefit.IsActive)
                {
                    if (benefit.EndTime < expiresAlwaysShowTime || benefitShowCount < expirationConfig.ShowingCount)
                    {
                        benefitTooltip = new ChefPantryPassTooltipModel(benefit.Id, benefit.EndTime, benefit.EndTime.AddSeconds(-expirationConfig.ShowingThresholdSeconds), expirationConfig.ShowingDurationMs);
                    }
                }
                else
                {
                    var config = goldenPantryModel.TooltipsData.FeaturedDockReadyInConfig;
                    if (benefit.CooldownTime < Time.Now.AddSeconds(config.EachTimeShowingThresholdSeconds) || benefitShowCount < config.ShowingCount)
                    {
                        // For an inactive benefit, the tooltip is the benefit subtype and also
                        // carries the tier.
                        benefitTooltip = new ChefPantryPassBenefitTooltipModel(benefit.Id, benefit.CooldownTime, benefit.CooldownTime.AddSeconds(-config.ShowingThresholdSeconds), config.ShowingDurationMs, benefit.TierId);
                    }
                }

                if (benefitTooltip is not null)
                {
                    tooltips = tooltips.Concat(new[] { benefitTooltip });
                }
            }

            // Pass and benefit tooltips are merged into one list sorted by target time, so the
            // earliest one comes first.
            return new FeaturedDocksPantryPassTooltipsModel(tooltips.OrderBy(t => t.TargetTime).ToList());
        }

        private void OnSessionUpdated(CheckUpdatesTriggerSource triggerSource)
        {
            // The flag is assigned on every update, not only set. An update from a non-lobby
            // source, or one arriving while an ignored scene or feature is open, clears a rebuild
            // that was still pending.
            _shouldShowFromStart = triggerSource == CheckUpdatesTriggerSource.Lobby &&
                                   !_sceneHolder.Scene.In(SceneTypesWithTooltipsIgnoring) &&
                                   FeatureSceneTypesWithTooltipsIgnoring.All(s => !_sceneHolder.CheckIfOpened(s));
        }

        private void OnSceneChanged(SceneType sceneType)
        {
            if (sceneType.In(SceneTypesWithTooltipsIgnoring))
            {
                // Only the cached model is hidden, and it is kept. The next GetTooltipsModel
                // returns it still hidden unless a lobby update has asked for a rebuild.
                _lastTooltipsModel?.TooltipsToShow.ForEach(t => t.ShouldShow = false);
            }
        }

        private void OnFeatureOpened(FeatureSceneType featureSceneType)
        {
            if (featureSceneType.In(FeatureSceneTypesWithTooltipsIgnoring))
            {
                _lastTooltipsModel?.TooltipsToShow.ForEach(t => t.ShouldShow = false);
            }
        }

        /// <summary>
        /// In these scenes, and in the features listed below, tooltips are hidden and lobby updates
        /// do not trigger a rebuild.
        /// </summary>
        private static readonly SceneType[] SceneTypesWithTooltipsIgnoring =
        {
            SceneType.BingoView,
            SceneType.Rotelle
        };

        private static readonly FeatureSceneType[] FeatureSceneTypesWithTooltipsIgnoring =
        {
            FeatureSceneType.Chef,
            FeatureSceneType.MetaChallenge,
            FeatureSceneType.SaveUp
        };

        private readonly ISessionUpdateService _sessionUpdateService;
        private readonly ISceneHolder _sceneHolder;
        private readonly ChefSettings _chefSettings;
        private FeaturedDocksPantryPassTooltipsModel _lastTooltipsModel;
        private bool _shouldShowFromStart;
    }
}
