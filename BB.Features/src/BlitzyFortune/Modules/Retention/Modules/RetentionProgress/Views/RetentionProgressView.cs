/*
 * Binds the retention progress scene: a water progress bar, placeholders for child bars and the
 * rescue view, and state holders for visibility, pipe, water area, the additional part and sound.
 * Setters change the scene at once. The Get methods return actions that a caller sequences, and
 * nothing plays until the caller starts them. Show and hide pair the main visibility states with
 * the pipe states so both move together.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views
{
    internal class RetentionProgressView : ContentView, IRetentionProgressView
    {
        /// <summary>
        /// Parent node for the child progress bar views passed to AddChildProgressBar.
        /// </summary>
        private readonly ContainerNode _childProgressBarsPlaceholder;
        private readonly IControlComponentHolder _additionalPartStates;
        private readonly ProgressBarNode _progressNode;
        private readonly IControlComponentHolder _initialWaterAreaStates;
        private readonly IControlComponentHolder _visibilityStates;
        /// <summary>
        /// Parent node, found by the id "heart_ph", that receives the rescue view.
        /// </summary>
        private readonly ContainerNode _progressRescuePlaceholder;
        private readonly IControlComponentHolder _fallbackSoundStates;
        private readonly IControlComponentHolder _pipeStates;
        private readonly IControlComponentHolder _pipeWaterAnimationStates;

        public RetentionProgressView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Every node is looked up once by id here. Later members use the fields without
            // further checks, so each id must exist in the loaded scene.
            _childProgressBarsPlaceholder =
                rootNode.FindByIdAndVerify<ContainerNode>("child_progress_bars_ph");
            _additionalPartStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("additional_part_states");
            _visibilityStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("visibility_states");

            _progressNode =
                rootNode.FindByIdAndVerify<ProgressBarNode>("water_progress_value");

            _initialWaterAreaStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("initial_water_area");

            _progressRescuePlaceholder =
                rootNode.FindByIdAndVerify<ContainerNode>("heart_ph");

            _fallbackSoundStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("fallback_sound");

            _pipeStates =
                    rootNode.FindByIdAndVerify<IControlComponentHolder>("pipe_states");

            _pipeWaterAnimationStates =
                    rootNode.FindByIdAndVerify<IControlComponentHolder>("pipe_water_anim_states");
        }

        public void AddChildProgressBar(IContentView progressBar) =>
            _childProgressBarsPlaceholder.AddChild(progressBar);

        public void SetProgressRescueView(IContentView progressRescue) =>
            _progressRescuePlaceholder.AddChild(progressRescue);

        public void SetAdditionalPartToHiddenState() => _additionalPartStates.ToState("hidden");

        /// <summary>
        /// Writes the bar value at once with no animation; GetProgressAnimation is the animated
        /// path.
        /// </summary>
        public void SetProgress(float progress) => _progressNode.Numeric.Value = progress;

        public void SetInitialWaterAreaToHiddenState() => _initialWaterAreaStates.ToState("hidden");

        public AbstractAction GetHideAdditionalPartAnimation() =>
            _additionalPartStates.GetActionToChangeStateAndWait("hide");

        /// <summary>
        /// Moves the bar with linear interpolation to position, with durationMs passed as the
        /// duration. startPosition goes to the action as given, null included, so a caller can pass
        /// a fixed start such as 0.2.
        /// </summary>
        public AbstractAction GetProgressAnimation(
            float position,
            int durationMs,
            float? startPosition = null) =>
            new AnimateProgressBarValueAction(
                _progressNode,
                endValue: position,
                duration: durationMs,
                interpolationFunction: MathHelper.LinearInterpolation,
                startValue: startPosition);

        public AbstractAction GetInitWaterAreaAnimation() =>
            _initialWaterAreaStates.GetActionToChangeStateAndWait("init");

        /// <summary>
        /// Both hide transitions are built into one Parallel action so the pipe hides along with
        /// the main view.
        /// </summary>
        public AbstractAction GetHideAnimation() =>
            new Parallel(
                _visibilityStates.GetActionToChangeStateAndWait("hide"),
                _pipeStates.GetActionToChangeStateAndWait("hide"));

        public AbstractAction GetShowAnimation() =>
            new Parallel(
                _visibilityStates.GetActionToChangeStateAndWait("show"),
                _pipeStates.GetActionToChangeStateAndWait("show"));

        /// <summary>
        /// Plays the fallback sound by switching the "fallback_sound" holder to "on" and waiting.
        /// </summary>
        public AbstractAction GetPlayFallbackSoundAction() =>
                _fallbackSoundStates.GetActionToChangeStateAndWait("on");

        public AbstractAction GetWaterFlowsFromPipeAnimation() =>
                _pipeWaterAnimationStates.GetActionToChangeStateAndWait("play");
    }
}
