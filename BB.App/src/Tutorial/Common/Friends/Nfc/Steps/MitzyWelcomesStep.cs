/*
 * Opening step for an existing user. It waits for the slot control to appear and fades the rest of
 * the scene while the control finishes its mitzy state and hides. Then it shows a tooltip with the
 * user's name and waits for its continue button or the stop token. Click analytics come from
 * OnClicked, which the base class wires to that same button, so this method only waits.
 */
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common.Friends.Nfc.Models;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.App.Tutorial.Common.Friends.Nfc.Steps
{
    public class MitzyWelcomesStep : NewFriendsCenterExistingUserTutorialAnalyticsStep
    {
        private readonly TutorialResourceConfig _config;
        private readonly string _userName;
        private readonly int _stepIndex;

        /// <summary>
        /// The analytics instance is stored in the base class's protected field, which OnClicked
        /// depends on.
        /// </summary>
        public MitzyWelcomesStep(TutorialResourceConfig config, int stepIndex, string userName, IBingoSocialRelationsAnalytics analytics,
            TutorialStepId id, Func<int, string> tooltipNameFactory, NavigationParams navigationParams) : base(id, tooltipNameFactory, navigationParams)
        {
            _stepIndex = stepIndex;
            _userName = userName;
            _config = config;
            _analytics = analytics;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(INewFriendsCenterExistingUserTutorialStepsContext context)
        {
            // Waits, driven by the scene's frame pulse, for mitzy_slot_control to exist instead of
            // assuming it is already loaded.
            var mitzyButton =
                (await TutorialUtils.WaitForNodeAsync(context.CanvasScene, NodeUtils.GetFramePulse(context.CanvasScene), node => node.FindById<ControlNode>("mitzy_slot_control"), 16)).Result;
            context.CreateFadeWithExclusions(mitzyButton);

            // Order matters: hide is requested only after the control reaches mitzy, and the fade
            // deepens only after hide completes.
            await mitzyButton.WaitForStateAsync("mitzy");
            await mitzyButton.ToStateAsync("hide");

            // With Default this fades to 0.45 over 1000 Duration units, then hides the friend
            // centre context that QuickSearchStep shows again.
            await context.GetOrCreateFade().FadeInAsync(_config.FadeAmountForExisting, _config.Duration);
            context.HideFriendCenterContext();

            var overlayTarget = context.CanvasScene.FindById($"exist_placeholder_{_stepIndex}");
            var (tooltip, disposable) = this.CreateAndAddTooltip(_stepIndex, () => TutorialSceneUtils.GetWorldPosition(overlayTarget), context);

            _analytics.SendNfcTutorialForExistingUserStepStartedImpression(_stepIndex);
            
            var button = tooltip.Content.FindByIdAndVerify<AbstractButtonNode>("btn_continue");
            tooltip.Content.FindByIdAndVerify<MultilineBitmapTextNode>("txt_name").SetText(_userName);

            context.Controller.DispatchBubblingEvent(BB.Features.Events.SidePanelEvents.UpdateMenuButtonIndicationEvent.Default);

            using (disposable)
            {
                await TaskUtils.FromEventSafe(a => button.Clicked += a, a => button.Clicked -= a, context.Controller.StopToken);
            }

            return OperationResult.Completed;
        }

        protected override void OnClicked()
        {
            _analytics.NfcTutorialForExistingUserStepButtonClicked(_stepIndex);
        }
    }
}
