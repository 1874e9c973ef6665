/*
 * Existing-user step that points at the search control. It shows a tooltip with a continue button
 * and starts the search blink animation. While it waits for the click or the stop token, it keeps
 * the search button out of the shared fade. Afterwards it stops the blink and shows the friend
 * centre context that MitzyWelcomesStep hid.
 */
using System;
using System.Threading.Tasks;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.App.Tutorial.Common.Friends.Nfc.Steps
{
    public class QuickSearchStep : NewFriendsCenterExistingUserTutorialAnalyticsStep
    {
        private readonly int _stepIndex;
        public QuickSearchStep(int stepIndex, IBingoSocialRelationsAnalytics analytics, TutorialStepId id, Func<int, string> tooltipNameFactory, NavigationParams navigationParams) : base(id, tooltipNameFactory, navigationParams)
        {
            _stepIndex = stepIndex;
            _analytics = analytics;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(INewFriendsCenterExistingUserTutorialStepsContext context)
        {
            var overlayTarget = context.CanvasScene.FindById($"exist_placeholder_{_stepIndex}");
            var (tooltip, disposable) = this.CreateAndAddTooltip(_stepIndex, () => TutorialSceneUtils.GetWorldPosition(overlayTarget), context);
            _analytics.SendNfcTutorialForExistingUserStepStartedImpression(_stepIndex);

            var button = tooltip.Content.FindByIdAndVerify<AbstractButtonNode>("btn_continue");

            // GetOrCreateFade returns the fade an earlier step may have created, so only an
            // exclusion is added here, not a new fade.
            var fade = context.GetOrCreateFade();
            var searchButton = context.CanvasScene.FindByIdAndVerify<ControlNode>("search");
            var blinkingSearch = context.CanvasScene.FindByIdAndVerify<ControlNode>("blink_animation_search");
            blinkingSearch.ToState("b_enabled");
            var fadeDisposable = fade.AddExclusions(
                                                    new WidgetsFromRegularExclusion(searchButton, false)
                                                   );

            // Both the tooltip and the search exclusion are released as soon as the wait ends,
            // before the blink is turned off.
            using (disposable)
            using (fadeDisposable)
            {
                await TaskUtils.FromEventSafe(a => button.Clicked += a, a => button.Clicked -= a, context.Controller.StopToken);
            }
            
            blinkingSearch.ToState("b_disabled");
            
            // Undoes the HideFriendCenterContext call made in MitzyWelcomesStep.
            context.ShowFriendCenterContext();
            
            return OperationResult.Completed;
        }

        protected override void OnClicked()
        {
            _analytics.NfcTutorialForExistingUserStepButtonClicked(_stepIndex);
        }
    }
}
