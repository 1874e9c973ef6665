/*
 * Shows the popup that tells the player which level unlocks a feature, and reports the related
 * analytics. ExecuteAsync needs the feature's level-based model from the repository; without it,
 * it logs a warning and shows nothing. Otherwise it sends the locked-icon click event. It then
 * opens the popup in a child view context and, in the setup callback, fills in the level and
 * feature. It also hooks one-shot handlers for the appearance impression and the button click. The
 * child context is disposed once the popup call completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.GradualUnlock.Analytics;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.GradualUnlock.ReachLevelToUnlock.Views;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;
using Monosyne;
using XLog;

namespace BB.Features.GradualUnlock.ReachLevelToUnlock
{
    class ShowReachLevelToUnlockPopupCommand : IShowReachLevelToUnlockPopupCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ShowReachLevelToUnlockPopupCommand));

        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IGradualUnlockRepository _gradualUnlockRepository;
        private readonly IGradualUnlockPathResolver _pathResolver;
        private readonly ShowingBehaviorFactory _showingBehaviorFactory;
        private readonly IGradualUnlockAnalytics _analytics;

        public ShowReachLevelToUnlockPopupCommand(IShowPopupCommand showPopupCommand,
            IGradualUnlockRepository gradualUnlockRepository,
            IGradualUnlockPathResolver pathResolver,
            ShowingBehaviorFactory showingBehaviorFactory,
            IGradualUnlockAnalytics analytics)
        {
            _showPopupCommand = showPopupCommand;
            _gradualUnlockRepository = gradualUnlockRepository;
            _pathResolver = pathResolver;
            _showingBehaviorFactory = showingBehaviorFactory;
            _analytics = analytics;
        }

        public async Task ExecuteAsync(GradualUnlockFeature feature,
            IViewContext viewContext,
            CancellationToken token)
        {
            // A missing model ends the command before any analytics are sent.
            if (!_gradualUnlockRepository.TryGet(feature, out GradualUnlockAtLevelModel model))
            {
                Log.Warn($"Model for {feature} does not exist.");
                return;
            }

            // Sent before the popup opens, so the click is recorded even if showing later fails or
            // is cancelled.
            _analytics.SendFeatureLockedIconClick(feature);

            using (var childContext = viewContext.CreateChild())
            {
                // The returned task is awaited inside the using block, so the child context lives
                // until the popup call finishes.
                await _showPopupCommand.CreateAndShowPopupAsync<IReachLevelToUnlockPopup, Unit>(
                    _pathResolver.GetReachLevelPopupPath(),
                    childContext,
                    token,
                    p =>
                    {
                        p.SetLevel(model.UnlockAtLevel);
                        p.SetFeature(feature);
                        // The handler is declared as null first so the lambda can refer to itself
                        // and unsubscribe. As a result, the impression is sent at most once per
                        // popup, even if Appeared fires again.
                        Action onAppeared = null;
                        onAppeared = () =>
                        {
                            p.Appeared -= onAppeared;
                            _analytics.SendFeatureUnlockingInfoPopupImpression(feature);
                        };
                        p.Appeared += onAppeared;
                        // Same one-shot pattern: only the first button click is reported.
                        Action onButtonClicked = null;
                        onButtonClicked = () =>
                        {
                            p.ButtonClicked -= onButtonClicked;
                            _analytics.SendFeatureUnlockingInfoPopupClick(feature);
                        };
                        p.ButtonClicked += onButtonClicked;
                    },
                    _showingBehaviorFactory.Setup(b =>
                    {
                        // The popup scales and fades in and activates its content view when shown.
                        b.ShowOptions = ShowingBehaviorOptions.Scale
                            | ShowingBehaviorOptions.SetContentViewActive
                            | ShowingBehaviorOptions.Fade;
                        b.HideOptions = ShowingBehaviorOptions.BlockTokenOnHiding;
                    }).Create());
            }
        }
    }
}
