/*
 * Map animation executor for the slots map that performs no work. ExecuteAsync returns an already
 * completed task, so callers awaiting it continue immediately.
 */
using System.Threading.Tasks;
using BB.App.Map.Animations;
using BB.App.Map.Views;
using BB.App.Map.Views.Labels;
using BB.Assets;
using BB.Controllers;
using BB.Features.Events;
using BB.Features.Models;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils.ActionScheduling;
using Monosyne.Utils.Tween;
using XLog;


namespace BB.App.Map.Slots
{
    public class SlotMapAnimationExecutor : IMapAnimationExecutor
    {
        public Task ExecuteAsync(ControllerBase controller)
        {
            return Task.CompletedTask;
        }
    }
}
