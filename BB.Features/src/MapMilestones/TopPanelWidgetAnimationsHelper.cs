/*
 * Fades a top panel widget's content in or out by animating its alpha byte with an interpolation
 * action driven by the frame pulse and cancellable by the token. Showing sets the content visible
 * and fades from 0 to 255. Hiding fades from 255 to 0 but leaves Visible set.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.MapMilestones
{
    internal static class TopPanelWidgetAnimationsHelper
    {
        public static Task ShowWidgetAnimationAsync(ICollectibleView widget, IFramePulse framePulse, System.Threading.CancellationToken token)
        {
            widget.Content.Visible = true;
            return PlayOpacityAnimationAsync(widget.Content, 0, 255, framePulse, token);
        }
        
        public static Task HideWidgetAnimationAsync(ICollectibleView widget, IFramePulse framePulse, System.Threading.CancellationToken token)
        {
            return PlayOpacityAnimationAsync(widget.Content, 255, 0, framePulse, token);
        }

        private static Task PlayOpacityAnimationAsync(ContainerNode node, float from, float to, IFramePulse framePulse, System.Threading.CancellationToken token)
        {
            const float duration = 292f;

            var action = new InterpolateIntervalAction<float>().WithParameters(
                duration,
                from,
                to,
                MathHelper.LinearFloatInterpolationDelegate
            );

            // The byte cast truncates, so an interpolated 127.9 becomes alpha 127.
            action.ValueChange += f => node.TransformModel.ColorA = (byte) f;

            return action.StartActionAsync(framePulse, token);
        }
    }
}
