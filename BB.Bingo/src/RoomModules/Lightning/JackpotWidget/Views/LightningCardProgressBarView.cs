/*
 * Drives a card progress bar in the scene. It sets the bar's maximum, animates the value by a
 * delta in step with a short or long state animation, and can fill the bar to its maximum the same
 * way.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget.Views
{
    internal class LightningCardProgressBarView : UiControl, ILightningCardProgressBarView
    {
        private readonly IFramePulse _framePulse;
        private readonly IControlComponentHolder _rootStates;
        private readonly ProgressBarNode _progress;

        public LightningCardProgressBarView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _framePulse = Content.GetFramePulse();
            _rootStates = rootNode.FindById<IControlComponentHolder>("modes");
            _progress = rootNode.FindById<ProgressBarNode>("note_progress");
        }
        
        public void SetProgressBarCapacity(int maxValue)
        {
            _progress.Numeric.Max = maxValue;
        }

        public async Task IncreaseProgressAnimatedAsync(int deltaValue, bool isShort, CancellationToken token)
        {
            // Returns to "static" first, so the update state replays from its start even if it was
            // the last state played.
            await _rootStates.ToStateAsync("static");

            string state = isShort ? "update_progress_short" : "update_progress_long";

            // The value animation uses the chosen state's duration, so the bar and the state
            // animation finish together; both are awaited.
            await Task.WhenAll(
                _rootStates.ToStateAsync(state),
                new AnimateProgressBarValueAction(_progress, _progress.Numeric.Value + deltaValue, _rootStates.FindStateDuration(state), MathHelper.LinearFloatInterpolationDelegate)
                    .StartActionAsync(_framePulse, token));
        }

        public Task CompleteProgressAnimatedAsync(bool isShort, CancellationToken token)
        {
            // Example: Max 10 and Value 7.5 give a delta of 2, because the cast truncates, so the
            // bar animates to 9.5.
            int deltaValue = (int)(_progress.Numeric.Max - _progress.Numeric.Value);

            return IncreaseProgressAnimatedAsync(deltaValue, isShort, token);
        }
    }
}
