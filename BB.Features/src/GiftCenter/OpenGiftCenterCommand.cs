/*
 * Opens the gift center as one awaited flow and hands the controller's result back to the caller.
 * ExecuteAsync first checks the settings and whether the scene is already open, then marks the
 * scene opened, preloads resources and picks one outcome: redirect to social login, deny through
 * the featured triggering system, or show the optional tutorial followed by the gift center
 * controller. The scene holder's opened flag is state shared with other openers, and the finally
 * block clears it on any exit from the try. The opened and closed events are raised only on the
 * path that reaches the controller.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GiftCenter.Events;
using BB.Features.GiftCenter.Tutorial.Commands;
using BB.Features.IdentityVerification;
using BB.Features.LoadingMonitoring;
using BB.Features.Resources.Loader;
using BB.Features.SocialNetwork;
using BB.Features.Utils;
using BB.SocialNetwork;
using Core;
using Monosyne.Scene.V3;
using PackageAttributes;
using IFeaturedTriggeringSystem = BB.Features.FeaturedSystem.Triggering.IFeaturedTriggeringSystem;
using ITriggerFeatureWithSocialLoginCommand = BB.Features.FeaturedSystem.ITriggerFeatureWithSocialLoginCommand;
using SocialNetworkPermission = BB.SocialNetwork.SocialNetworkPermission;

namespace BB.Features.GiftCenter
{
    public class OpenGiftCenterCommand : IOpenGiftCenterCommand
    {
        private readonly ICheckSocialNetworkPermissionCommand _checkSocialNetworkPermissionCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IGiftCenterTutorialConfig _giftCenterTutorialConfig;
        private readonly ISceneHolder _sceneHolder;
        private readonly IShowGiftCenterTutorialCommand _showGiftCenterTutorialCommand;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly IGiftCenterSettings _giftCenterSettings;
        private readonly GiftCenterEventAggregator _eventAggregator;
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
        private readonly AuthenticationInfo _authenticationInfo;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        public OpenGiftCenterCommand(ICheckSocialNetworkPermissionCommand checkSocialNetworkPermissionCommand,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            ICreateControllerCommand createControllerCommand,
            IGiftCenterTutorialConfig giftCenterTutorialConfig,
            ISceneHolder sceneHolder,
            IShowGiftCenterTutorialCommand showGiftCenterTutorialCommand,
            IPreloadResourcesCommand preloadResourcesCommand,
            IGiftCenterSettings giftCenterSettings,
            GiftCenterEventAggregator eventAggregator,
            ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand,
            AuthenticationInfo authenticationInfo,
            LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _checkSocialNetworkPermissionCommand = checkSocialNetworkPermissionCommand;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _createControllerCommand = createControllerCommand;
            _giftCenterTutorialConfig = giftCenterTutorialConfig;
            _showGiftCenterTutorialCommand = showGiftCenterTutorialCommand;
            _sceneHolder = sceneHolder;
            _preloadResourcesCommand = preloadResourcesCommand;
            _giftCenterSettings = giftCenterSettings;
            _eventAggregator = eventAggregator;
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
            _authenticationInfo = authenticationInfo;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        public async Task<OperationResult<GiftCenterResult>> ExecuteAsync(
            ControllerBase parent,
            GiftCenterOpeningParameters openingParameters,
            IViewContext viewContext = null)
        {
            // With gift center support switched off, a default-constructed result is returned and
            // nothing is opened or monitored.
            if (!_giftCenterSettings.SupportsGiftCenter) return new OperationResult<GiftCenterResult>();

            // This check sits outside the try, so an early return here does not run the finally
            // block and does not clear a flag set by the opener already showing the scene.
            if (_sceneHolder.CheckIfOpened(FeatureSceneType.GiftCenter)) return new OperationResult<GiftCenterResult>();

            try
            {
                var featureName = FeatureNames.FromGiftCenterTab(openingParameters.GiftCenterTab.ToString());
                // The monitoring scope is disposed when the using block exits, so it spans
                // preloading, the tutorial and the whole controller lifetime, including early
                // returns.
                using (FeaturesLoadingMonitoringHelper.WrapFeatureOpening(featureName, _loadingMonitoringEventAggregator))
                {
                    // This writes to the caller's parameters object, and that same object is later
                    // handed to the controller, which can read the stamp.
                    openingParameters.GiftCenterOpeningTime = Time.Now;

                    viewContext = viewContext ?? parent.ViewContext;

                    // The flag is set before the first await, so a second call arriving during
                    // preloading is turned away by the check above.
                    _sceneHolder.SetFeatureOpened(FeatureSceneType.GiftCenter);

                    var isPreloaded = await _preloadResourcesCommand.ExecuteAsync(
                        Checkpoints.GiftCenter,
                        viewContext,
                        parent.StopToken,
                        PreloadMode.AskForRetry,
                        true);

                    // A failed preload still passes through the finally block, so the scene is
                    // marked closed again.
                    if (!isPreloaded) return new OperationResult<GiftCenterResult>();

                    // Social accounts need request-gift support and other accounts need
                    // gifts-without-social support. For example, a non-social account with
                    // SupportsGiftsWithoutSocialFeatures false gives true here.
                    var mayBeNonSocialFeatures = _authenticationInfo.IsSocialAccount
                        ? !_giftCenterSettings.SupportsRequestGifts
                        : !_giftCenterSettings.SupportsGiftsWithoutSocialFeatures;

                    // When all three conditions hold, the user is sent to the social login trigger
                    // and the gift center is not opened. The result of that trigger is not passed
                    // back.
                    if (mayBeNonSocialFeatures && openingParameters.ValidateLoginType && _giftCenterSettings.SupportsShowingSocialFeatures)
                    {
                        await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(
                            parent,
                            PredefinedTriggeringParams.ShareLogin,
                            LoginSource.GiftCenter);

                        return new OperationResult<GiftCenterResult>();
                    }

                    GiftCenterResult result;

                    // The social-only case needs all three settings. After the next check, the
                    // same variable instead means "the ShowFriends permission is missing".
                    var mayBeSocialFeatures = !_giftCenterSettings.SupportsGiftsWithoutSocialFeatures &&
                                              _giftCenterSettings.SupportsRequestGifts &&
                                              _giftCenterSettings.SupportsShowingSocialFeatures;

                    if (mayBeSocialFeatures)
                    {
                        mayBeSocialFeatures = !await _checkSocialNetworkPermissionCommand.CheckAsync(SocialNetworkPermission.ShowFriends);
                    }

                    // A social-only gift center without friend permission is denied through the
                    // featured triggering system instead of being opened.
                    if (mayBeSocialFeatures)
                    {
                        await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.DenyOpenGiftCenter, parent);

                        return new OperationResult<GiftCenterResult>();
                    }

                    // Returns false only when a tutorial was required and did not complete, which
                    // ends the flow without opening the controller.
                    var isTutorialShown = await ShowTutorialAsync(parent, viewContext);

                    if (!isTutorialShown) return new OperationResult<GiftCenterResult>();

                    _eventAggregator.GiftCenterOpened.Raise();

                    var giftCenterResult = await _createControllerCommand
                        .CreateAndAddControllerAsync<GiftCenterController, GiftCenterOpeningParameters, GiftCenterResult>(
                            parent,
                            openingParameters,
                            viewContext: viewContext);

                    // The controller can itself end with NoSocialNetworkPermissions. The deny
                    // trigger then runs after the controller has already closed.
                    if (giftCenterResult.IsCompleted && giftCenterResult.Result == GiftCenterResult.NoSocialNetworkPermissions)
                    {
                        await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.DenyOpenGiftCenter, parent);
                    }

                    // An incomplete controller result is reported as Closed in the event only. The
                    // caller still receives the raw giftCenterResult.
                    result = giftCenterResult.IsCompleted ? giftCenterResult.Result : GiftCenterResult.Closed;

                    _eventAggregator.GiftCenterClosed.Raise(result);

                    return giftCenterResult;
                }
            }
            finally
            {
                _sceneHolder.SetFeatureClosed(FeatureSceneType.GiftCenter);
            }
        }

        /// <summary>
        /// Returns true straight away when no tutorial is configured to come first. The config is
        /// told the tutorial was shown before it runs, so that update happens even if the tutorial
        /// is not completed.
        /// </summary>
        private async Task<bool> ShowTutorialAsync(ControllerBase parent, IViewContext viewContext)
        {
            if (_giftCenterTutorialConfig.ShowTutorialFirst)
            {
                _giftCenterTutorialConfig.ProcessTutorialShown();

                var result = await _showGiftCenterTutorialCommand.ExecuteAsync(viewContext, parent.StopToken);

                return result.IsCompleted;
            }

            return true;
        }
    }
}
