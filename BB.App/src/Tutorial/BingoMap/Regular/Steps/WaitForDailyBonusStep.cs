/*
 * Tutorial step that points the player at the daily bonus button on the map. It first waits up to
 * one second for the button to appear, with a fade node on the canvas scene. If the button
 * appears, the base tooltip-and-button step runs. A click it reports as confirmed makes the step
 * also wait for the workflow manager's DailyBonusClosed event. Whenever the button was found, the
 * lobby step flag in the daily bonus tutorial config is set, and the step returns true on every
 * path.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Core.Utils;
using BB.App.Tutorial.Common;
using BB.Features.FeaturedSystem;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class WaitForDailyBonusStep : ClickableTooltipWithActiveButtonFocusStep<IMapTutorialStepsContext>
    {
        private const int DailyBonusAwaitInterval = 1000;
        /// <summary>
        /// The button wait is cancelled after this span of 1000 ms.
        /// </summary>
        private static readonly TimeSpan DailyBonusAwaitSpan = TimeSpan.FromMilliseconds(DailyBonusAwaitInterval);
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;

        private const string DailyButtonId = "daily";

        /// <summary>
        /// The base step locates the button by id "daily" in the parent of the shared scene, the
        /// same place ExecuteInternalAsync waits on.
        /// </summary>
        public WaitForDailyBonusStep(int tooltipIndex, IFeaturedSystemGameConfigs featuredSystemGameConfigs) 
            : base(TutorialStepId.DailyBonus, (context) => context.SharedScene.Parent.FindById<ButtonNode>(DailyButtonId), MapTutorialUtils.GetBingoMapTooltipName, false, new TooltipParams(tooltipIndex, true))
        {
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
        }

        /// <summary>
        /// The mandatory tutorial's form names the step it stands for; the step keeps its own id and
        /// shows the collect-daily-bonus tooltip.
        /// </summary>
        public WaitForDailyBonusStep(TutorialStepId id, IFeaturedSystemGameConfigs featuredSystemGameConfigs)
            : this(MapTutorialTooltipsIds.CollectDailyBonus, featuredSystemGameConfigs)
        {
        }

        protected override async Task<IOperationResult<bool>> ExecuteInternalAsync(IMapTutorialStepsContext context)
        {
            var fade = new FadeNode(context.CanvasScene.Game, 0);
            context.CanvasScene.AddChild(fade);

            // The token source cancels itself after DailyBonusAwaitSpan, so a button that has not
            // appeared within one second ends the wait without completion.
            var cts = new CancellationTokenSource(DailyBonusAwaitSpan);

            var result = await TutorialUtils
               .WaitForNodeAsync(context.SharedScene.Parent, context.CanvasScene.GetFramePulse(), x => x.FindById<ButtonNode>(DailyButtonId), cancellationToken: cts.Token);
            // The fade is removed with its children disposed right after the wait, whether or not
            // the button was found.
            context.CanvasScene.RemoveChild(fade, ComponentRemoveMode.DisposeChildren);
            if (result.IsCompleted)
            {
                var clickResult = await base.ExecuteInternalAsync(context);
                // The close event is awaited only when the base run completed with a true result.
                // FromEvent attaches and detaches the handler through the two lambdas.
                if (clickResult.IsCompleted && clickResult.Result)
                {
                    await TaskUtils.FromEvent(action => context.WorkflowManager.DailyBonusClosed += action, action => context.WorkflowManager.DailyBonusClosed -= action);
                }

                // Runs whenever the button was found, even when no click was made.
                SetDailyBonusTutorialCompleted();
            }

            // The step reports success even when the button never appeared.
            return new OperationResult<bool>(true);
        }

        private void SetDailyBonusTutorialCompleted()
        {
            // The flag is written only when the daily bonus tutorial config is available.
            if (_featuredSystemGameConfigs.DailyBonusTutorialConfig.IsAvailable)
            {
                _featuredSystemGameConfigs.DailyBonusTutorialConfig.Config.IsTutorialLobbyStepShown = true;
            }
        }
    }
}
