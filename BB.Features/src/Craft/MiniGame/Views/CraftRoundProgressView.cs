/*
 * Shows a craft round's progress: a main bar, a bubble bar with a spent-symbol label, the "craft"
 * pot animations and a row of tier views. SetupRoundProgress fills these from a snapshot.
 * GetIncreaseProgressAction returns an interval action that animates all three displays together.
 * The pot and bubble methods return tasks tied to their state transitions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Craft.MiniGame.Views
{
    internal class CraftRoundProgressView : UiControl, ICraftRoundProgressView
    {
        private readonly ContainerNode _progressivePlaceholder;
        private readonly ProgressBarNode _progressBar;
        private readonly ProgressBarNode _bubbleProgressBar;
        private readonly AbstractTextRendererNode _bubbleTextNode;
        
        private readonly IControlComponentHolder _potStates;
        private readonly IControlComponentHolder _bubbleProgressBarStates;

        public CraftRoundProgressView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _progressivePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("progress_ph");
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
            _bubbleProgressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("progress_level");
            _bubbleTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_progress_level");
            
            _potStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("craft");
            _bubbleProgressBarStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_level_cont");
        }

        /// <summary>
        /// Null until SetupRoundProgress stores the list it is given.
        /// </summary>
        public IReadOnlyList<ICraftTierProgressiveView> TierProgressiveViews { get; private set; }

        public IFramePulse FramePulse => _progressBar.FramePulse;

        public void SetupRoundProgress(IReadOnlyList<ICraftTierProgressiveView> tiers, float progress, int spentSymbols)
        {
            TierProgressiveViews = tiers;
            // Each tier view is attached under the "progress_ph" placeholder, and the same list is
            // kept in TierProgressiveViews.
            tiers.ForEach(x => _progressivePlaceholder.AddChild(x));

            // Both bars share one progress value, so the bubble bar always starts in step with the
            // main bar.
            _progressBar.Numeric.Value = progress;
            _bubbleProgressBar.Numeric.Value = progress;
            _bubbleTextNode.SetText(spentSymbols.ToCommaSeparatedString());

            // With any progress already made, the bubble is switched to "show". The task is not
            // awaited, so this method returns before that transition ends. At zero progress the
            // bubble keeps its current state.
            if (progress > 0)
            {
                GetProgressBarShowActionAsync();
            }
        }
        
        /// <summary>
        /// Runs three animations in parallel over the same durationMs, each started from the given
        /// old value. Both bars interpolate linearly from oldProgress to newProgress, and the label
        /// counts from oldSymbolsSpent to newSymbolsSpent in "#,0" format. For example, going from
        /// 0.25 to 0.5 puts both bars at 0.375 halfway through, while a count from 100 to 300
        /// symbols shows 200 at that point.
        /// </summary>
        public AbstractIntervalAction GetIncreaseProgressAction(
            float oldProgress,
            float newProgress,
            int oldSymbolsSpent,
            int newSymbolsSpent,
            int durationMs)
            => new ParallelInterval(
                new AnimateProgressBarValueAction(
                    _progressBar,
                    newProgress,
                    durationMs,
                    MathHelper.LinearFloatInterpolationDelegate,
                    null,
                    oldProgress),
                new AnimateProgressBarValueAction(
                    _bubbleProgressBar,
                    newProgress,
                    durationMs,
                    MathHelper.LinearFloatInterpolationDelegate,
                    null,
                    oldProgress),
                
                new AnimateTextLabelIntValueAction(
                    _bubbleTextNode,
                    oldSymbolsSpent,
                    newSymbolsSpent,
                    durationMs,
                    MathHelper.LinearIntInterpolationDelegate,
                    null,
                    format: "#,0"
                )
            );

        public Task GetPotStartAnimationActionAsync()
            => _potStates.ToStateAsync("start_anim");

        public Task GetPotEndAnimationActionAsync()
            => _potStates.ToStateAsync("end_anim");
        
        public Task GetProgressBarShowActionAsync() 
            => _bubbleProgressBarStates.ToStateAsync("show");

        public Task GetProgressBarHideActionAsync()
            => _bubbleProgressBarStates.ToStateAsync("hide");
    }
}
