/*
 * Tooltip analytics step for the gift slot: it waits frame by frame until the node
 * mitzy_slot_control can be found, keeps that node out of the fade, switches it to its tutorial
 * show state and then runs the base step. The fade exclusion lasts until the base step's task
 * completes.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.Tutorial.Common.Friends.Nfc.Steps
{
    public class MitzyGiftStep : NewFriendsCenterTooltipAnalyticsStep
    {
        public MitzyGiftStep(int stepIndex, TutorialStepId id, Func<int, string> tooltipNameFactory) : base(stepIndex, id, tooltipNameFactory)
        {
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(INewFriendsCenterMapTutorialStepsContext context)
        {
            var node = (await context.CanvasScene.WaitForNodeAsync(context.CanvasScene.GetFramePulse(), c => c.FindById<ControlNode>("mitzy_slot_control"))).Result;
            var fade = context.GetOrCreateFade();
            using (fade.AddExclusions(new RegularExclusion(node)))
            {
                node.ToState("mitzy_tutorial_show");
                return await base.ExecuteInternalAsync(context);
            }
        }
    }
}
