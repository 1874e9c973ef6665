/*
 * Builds and shows the feature-unlocked popup for one feature and returns the popup's
 * OperationResult to the caller. The popup is loaded from the path resolver's unlock-popup path.
 * It is configured through a callback that passes in the feature and attaches analytics handlers.
 * It is shown with a behavior built from the factory. Each handler detaches itself after its first
 * call, so impression and click events are sent at most once per popup instance.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.GradualUnlock.Analytics;
using BB.Features.GradualUnlock.FeatureUnlocked.Views;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.Utils.Showing;
using Core.Utils;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using Core;

namespace BB.Features.GradualUnlock.FeatureUnlocked
{
    internal class ShowFeatureUnlockedPopupCommand : IShowFeatureUnlockedPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IGradualUnlockPathResolver _pathResolver;
        private readonly ShowingBehaviorFactory _showingBehaviorFactory;
        private readonly IGradualUnlockAnalytics _analytics;

        public ShowFeatureUnlockedPopupCommand(
            IShowPopupCommand showPopupCommand,
            IGradualUnlockPathResolver pathResolver,
            ShowingBehaviorFactory showingBehaviorFactory,
            IGradualUnlockAnalytics analytics)
        {
            _showPopupCommand = showPopupCommand;
            _pathResolver = pathResolver;
            _showingBehaviorFactory = showingBehaviorFactory;
            _analytics = analytics;
        }

        public Task<OperationResult<FeatureUnlockedPopupResult>> ExecuteAsync(GradualUnlockFeature feature, IViewContext viewContext, CancellationToken token)
        {
            // The generic arguments tie the popup interface to the FeatureUnlockedPopupResult enum
            // that HandleFeatureUnlockedCommand compares against OpenFeature.
            return _showPopupCommand
                .CreateAndShowPopupAsync<IFeatureUnlockedPopup, FeatureUnlockedPopupResult>(
                    _pathResolver.GetGradualUnlockPopupPath(),
                    viewContext,
                    token,
                    p =>
                    {
                        p.SetFeature(feature);
                        InstrumentUiActions(p, feature);
                    },
                    _showingBehaviorFactory
                        .Setup(b =>
                        {
                            // Showing combines animation, a canvas switch and queueing when
                            // blocked, while hiding only animates. The fade uses a zero value and
                            // the helper's invisible fade-in settings.
                            b.ShowOptions = ShowingBehaviorOptions.PlayAnimated | ShowingBehaviorOptions.SwitchOfCanvas | ShowingBehaviorOptions.QueueWhenBlocked;
                            b.HideOptions = ShowingBehaviorOptions.PlayAnimated;
                            b.FadeInSettings = ShowingBehaviorHelper.InvisibleFadeInSettings;
                            b.FadeSettings = new FadeSettings(0f);
                        })
                        .Create()
                );
        }

        /// <summary>
        /// Each handler unsubscribes itself on its first call, so repeated Appeared or Closing
        /// events on the same popup cannot send duplicate analytics.
        /// </summary>
        private void InstrumentUiActions(IFeatureUnlockedPopup popup, GradualUnlockFeature feature)
        {
            popup.Appeared += InterceptAppearedAction;
            popup.Closing += InterceptAction;

            void InterceptAppearedAction()
            {
                popup.Appeared -= InterceptAppearedAction;
                _analytics.SendFeatureUnlockPopupImpression(feature);
            }

            void InterceptAction(OperationResult<FeatureUnlockedPopupResult> operationResult)
            {
                popup.Closing -= InterceptAction;
                var result = operationResult.Result;
                // UserAction is reported as the later click and OpenFeature as the call-to-action
                // click; any other result sends no click event.
                if (result == FeatureUnlockedPopupResult.UserAction)
                {
                    _analytics.SendFeatureUnlockedPopupClickOnLater(feature);
                }
                else if (result == FeatureUnlockedPopupResult.OpenFeature)
                {
                    _analytics.SendFeatureUnlockedPopupClickOnCTA(feature);
                }
            }
        }
    }
}
