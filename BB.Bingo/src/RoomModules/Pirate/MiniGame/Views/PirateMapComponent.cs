/*
 * Treasure map progress display: it shows a "value/max" label, a progress bar, and the map and
 * chest states for the completion sequence. SetProgressStatic stores the maximum that later label
 * updates reuse. SetProgressAnimatedAsync updates the label at once, then runs the bar animation
 * and the "text_update" state together on the root's frame pulse. The class also exposes the node
 * where map pieces land and a rewards component wrapped from "rewards_states".
 */
using System.Threading.Tasks;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views
{
    internal class PirateMapComponent : IPirateMapComponent
    {
        /// <summary>
        /// Renders 3 of 8 pieces as "3/8".
        /// </summary>
        private const string ProgressFormat = "{0}/{1}";

        private readonly ContainerNode _rootNode;
        [NotNull]
        private readonly IControlComponentHolder _mapStates;
        [NotNull]
        private readonly IControlComponentHolder _chestStates;
        [NotNull]
        private readonly AbstractTextRendererNode _progressTextNode;
        [NotNull]
        private readonly ProgressBarNode _progressBarNode;
        /// <summary>
        /// Set only by SetProgressStatic and reused by every label update. It stays 0 until that
        /// call, so a label would read "n/0".
        /// </summary>
        private int _maxValue;

        public PirateMapComponent(ContainerNode rootNode)
        {
            _rootNode = rootNode;
            _mapStates = rootNode.FindById<IControlComponentHolder>("map");
            _chestStates = rootNode.FindById<IControlComponentHolder>("chests_container");
            _progressTextNode = _rootNode.FindById<AbstractTextRendererNode>("progress_text");
            _progressBarNode = _rootNode.FindById<ProgressBarNode>("map_progress");

            MapPieceTarget = rootNode.FindById<AbstractNode>("map_piece_target");
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
        }

        [NotNull]
        public AbstractNode MapPieceTarget { get; }

        [NotNull]
        public IRewardsComponent RewardsComponent { get; }

        /// <summary>
        /// Sets the label and the bar at once, with no animation, and records maxValue for later
        /// label updates.
        /// </summary>
        public void SetProgressStatic(int value, int maxValue)
        {
            _maxValue = maxValue;
            SetProgressText(value);

            _progressBarNode.Numeric.Max = maxValue;
            _progressBarNode.Numeric.Value = value;
        }

        public Task SetProgressAnimatedAsync(int value, int durationMs)
        {
            SetProgressText(value);
            // Completes when both the linear bar animation to value over durationMs and the
            // "text_update" state have finished. The bar's maximum is left as it is.
            return new Monosyne.Actions.Parallel(
                    new AnimateProgressBarValueAction(_progressBarNode, value, durationMs, MathHelper.LinearFloatInterpolationDelegate),
                    _mapStates.ChangeStateAndWait("text_update"))
                .StartActionAsync(_rootNode.GetFramePulse());
        }

        public async Task CompleteMapAsync()
        {
            // The map's "complete" state plays fully before the chests' "complete" state begins.
            await _mapStates.ToStateAsync("complete");
            await _chestStates.ToStateAsync("complete");
        }

        private void SetProgressText(int value)
        {
            _progressTextNode.SetText(string.Format(ProgressFormat, value, _maxValue));
        }
    }
}
