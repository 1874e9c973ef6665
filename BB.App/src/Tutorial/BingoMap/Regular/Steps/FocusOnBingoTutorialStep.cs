/*
 * Runs the focus-on-city stage of the map tutorial. It lowers the tutorial context and hides the
 * HUD panels. It then shades everything except the target city button and, when skipping is
 * allowed, shows a skip popup while the focus animation plays. If the player skips or the button
 * is missing, the step undoes those changes and skips the tutorial. Otherwise it waits for a
 * postcard to open and then turns postcard activity off.
 */
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.BingoMap.Regular.Views;
using BB.App.Tutorial.Common;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using static BB.MonosyneExt.NodeExtensions;
using BB.MonosyneExt.Scene.Focus;
using Core;
using Core.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class FocusOnBingoTutorialStep : AbstractTutorialStep<IMapTutorialStepsContext>
    {
        private readonly int _cityId;

        public FocusOnBingoTutorialStep(int cityId)
            : base(TutorialStepId.FocusOnBingoCity)
        {
            _cityId = cityId;
        }

        public override async Task ExecuteAsync(IMapTutorialStepsContext context)
        {
            context.WorkflowManager.LowerTutorialContext();
            context.WorkflowManager.ToggleHudPanelsVisibility(false);


            // Without the city button there is nothing to focus, so the tutorial is abandoned
            // here.
            if (!MapTutorialUtils.TryGetCityButton(context.SharedScene, _cityId, out var cityBtn))
            {
                AbortTutorial(context);
                return;
            }

            var canvas = ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).CanvasScene;
            var tutorialMaskScene = ((ITutorialSceneService)context).CreateScene<ITutorialMaskScene>(null);
            // The mask is detached first so it can be reparented under the new focus node.
            if (tutorialMaskScene.Mask.HasParent()) tutorialMaskScene.Mask.RemoveFromParent();
            

            var focusNode = new ShadeFocusNode(canvas.Game, tutorialMaskScene.Mask);
            canvas.AddChild(focusNode);
            // The focus node takes ownership of the mask scene, tying the two lifetimes together.
            focusNode.AddOwnership(tutorialMaskScene);
            focusNode.Target = cityBtn;
            
            // When skipping is not allowed, an already completed false result lets the WhenAll and
            // the check below run unchanged.
            var skipTask = context.WorkflowManager.CanSkipTutorial
                ? ((ITutorialSceneService)context).ShowPopupAsync<ISkipTutorialPopup, bool>(false)
                : Task.FromResult(new OperationResult<bool>(false));

            // Waits for both the skip popup and the focus animation (arguments 1.4f and 2000f), so
            // a skip answer is acted on only after the animation finishes.
            await Task.WhenAll(
                skipTask,
                focusNode.FocusAsync(1.4f, 2000f)
            );

            // A true popup result means the player chose to skip.
            if (skipTask.IsCompleted && skipTask.Result.Result)
            {
                AbortTutorial(context);
                return;
            }

            // Waits for the player to open a postcard, which is presumably the focused city's,
            // before disabling further postcard activity.
            await TaskUtils.FromEvent(a => context.WorkflowManager.PostcardOpening += a,
                a => context.WorkflowManager.PostcardOpening -= a);
            context.WorkflowManager.TogglePostcardActivity(false);
        }

        /// <summary>
        /// Clears the canvas, which removes the focus node. It then raises the tutorial context and
        /// shows the HUD, reversing the start of ExecuteAsync, before skipping the tutorial.
        /// </summary>
        private static void AbortTutorial(IMapTutorialStepsContext context)
        {
            ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).CanvasScene.RemoveAllChildren();
            context.WorkflowManager.RaiseTutorialContext();
            context.WorkflowManager.ToggleHudPanelsVisibility(true);
            context.WorkflowManager.SkipTutorial();
        }
    }
}
