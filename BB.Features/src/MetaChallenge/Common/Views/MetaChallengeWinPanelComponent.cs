/*
 * Builds the animations of the shared panel that a completed stage opens: a show sequence that
 * moves and scales the panel from a source node into its holder and then plays the show and
 * per-stage states, a hide sequence that turns the fade off and plays the hide state, and a
 * staggered flight of reward views to a target. Show and hide only return their actions, so the
 * caller starts them on its own frame pulse. The flight starts its own parallel action on the
 * panel state holder's pulse and awaits it. The state holder, fade node and collect sound are
 * shared by all three, and the rewards area wrapped by RewardsComponent also sets the panel's
 * final scale.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Renderers;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.MetaChallenge.Common.Views
{
    /// <summary>
    /// The shared panel that shows a completed stage's rewards, growing out of the stage's reward
    /// holder, and flies the rewards to a target.
    /// </summary>
    internal class MetaChallengeWinPanelComponent : IMetaChallengeWinPanelComponent
    {
        /// <summary>
        /// Each reward view moves and scales over this time.
        /// </summary>
        private const int FlyRewardAnimationDurationMs = 300;
        /// <summary>
        /// Launch stagger: view i waits 100 * i ms, so the third view (i = 2) starts after 200 ms
        /// while the earlier ones are still flying.
        /// </summary>
        private const int TimeBetweenRewardFlyoutMs = 100;
        private const string ShowState = "show";
        private const string HideState = "hide";
        private const string MoveState = "move";

        /// <summary>
        /// Filled with the stage index, so stage 1 plays the state "anim_st_1" once the panel is
        /// shown.
        /// </summary>
        private const string AnimStageStateFormat = "anim_st_{0}";

        private readonly AbstractNode _winPanel;
        private readonly AbstractNode _winPanelHolder;
        private readonly FadeNode _fadeNode;
        private readonly SoundPlayerNode _collectRewardSound;
        private readonly IControlComponentHolder _winPanelStates;
        private readonly AbstractNode _winPanelSizeHolder;
        /// <summary>
        /// Indexed by rewardIndex in FlyRewardAnimationAsync, so that index must be within this
        /// array's length.
        /// </summary>
        private readonly ContainerNode[] _winPanelIconHolders;
        public MetaChallengeWinPanelComponent(AbstractNode winPanel, ContainerNode winPanelHolder, FadeNode fadeNode,
            SoundPlayerNode collectRewardSound)
        {
            _winPanel = winPanel;
            _winPanelHolder = winPanelHolder;
            _fadeNode = fadeNode;
            _collectRewardSound = collectRewardSound;
            _winPanelStates = winPanel.FindById<IControlComponentHolder>("anim_rewards");
            _winPanelSizeHolder = winPanel.FindById("event_rewards_ph");
            _winPanelIconHolders = winPanel.FindByIndexFormat<ContainerNode>("reward_ph_{0}").ToArray();
            RewardsComponent = new RewardsComponent(_winPanelSizeHolder);
        }

        public RewardsComponent RewardsComponent { get; }

        public AbstractAction GetShowAnimation(int stageIndex, AbstractNode fromNode)
        {
            const StretchMode mode = StretchMode.MinStretch;
            const StretchDirection direction = StretchDirection.BothAxes;
            // Fits the rewards area inside the holder on both axes; this is the final scale
            // reached once the panel has moved.
            var scale = Stretch.CalculateScale(mode, direction, _winPanelHolder.BoundingRect.Size(),
                _winPanelSizeHolder.BoundingRect.Size());
            // The move and the scale both take the length of the move state, so the panel reaches
            // the holder and its final scale as that state's animation ends.
            var moveDurationMs = _winPanelStates.FindStateDuration(MoveState);

            // The panel first takes the size of the source node so that it appears to grow out of
            // it.
            _winPanel.Scale(fromNode, StretchMode.Cover, StretchDirection.Uniform);

            // The move state, move and scale run together first, then the fade turns on, then the
            // show state and then the stage state play; each ChangeStateAndWait step holds the
            // sequence until its state finishes.
            var action = new Sequence(
                new Parallel(
                    new FuncIntervalAction(() => _winPanelStates.ToState(MoveState)),
                    _winPanel.GetMoveAction(_winPanelHolder, moveDurationMs, fromNode),
                    _winPanel.GetScaleAction(scale, moveDurationMs)),
                new FuncIntervalAction(() => _fadeNode.FadeEnabled = true),
                _winPanelStates.ChangeStateAndWait(ShowState),
                _winPanelStates.ChangeStateAndWait(string.Format(AnimStageStateFormat, stageIndex))
            );

            return action;
        }

        /// <summary>
        /// Only turns the fade off and waits for the hide state; the position and scale set by the
        /// show animation are left as they are.
        /// </summary>
        public AbstractAction GetHideAnimation()
        {
            var action = new Sequence(
                new FuncIntervalAction(() => _fadeNode.FadeEnabled = false),
                _winPanelStates.ChangeStateAndWait(HideState)
            );

            return action;
        }

        public async Task FlyRewardAnimationAsync(int stageIndex, int rewardIndex, IContentView[] rewardViews, AbstractNode target,
            ContainerNode flyCanvas, CancellationToken token)
        {
            // One sequence per view, all run together below; an empty array gives an empty
            // parallel that starts no flight.
            var tasks = new List<AbstractAction>(rewardViews.Length);

            for (var i = 0; i < rewardViews.Length; ++i)
            {
                var rewardView = rewardViews[i];
                // Every view starts from the same icon holder, the one at rewardIndex, not from
                // one holder per view.
                var source = _winPanelIconHolders[rewardIndex];
                rewardView.Scale(source, StretchMode.Cover, StretchDirection.Uniform);
                // Puts the flying icon above everything else on the fly canvas.
                rewardView.Content.DrawOrder = int.MaxValue;
                // The end size of the flight: the view's content is fitted inside the target on
                // both axes.
                var scale = Stretch.CalculateScale(StretchMode.MinStretch, StretchDirection.BothAxes,
                    target.BoundingRect.Size(),
                    rewardView.Content.BoundingRect.Size());

                // Per view: wait for its stagger, restart the sound, add the view to the fly
                // canvas, move and scale it from the source holder to the target, then remove it
                // from the canvas.
                tasks.Add(new Sequence(
                    new EmptyIntervalAction(TimeBetweenRewardFlyoutMs * i),
                    new FuncIntervalAction(() =>
                    {
                        // The sound is stopped and started again so that each view's launch plays
                        // it from the start.
                        _collectRewardSound.Stop();
                    }),
                    new FuncIntervalAction(() =>
                    {
                        _collectRewardSound.Play();
                    }),
                    new FuncIntervalAction(() =>
                    {
                        // A view joins the canvas only at its own launch, so views still waiting
                        // for their stagger are not on the canvas yet.
                        flyCanvas.AddChild(rewardView);
                    }),
                    new Parallel(
                        rewardView.Content.GetMoveAction(target, FlyRewardAnimationDurationMs, source),
                        rewardView.Content.GetScaleAction(scale, FlyRewardAnimationDurationMs)
                        ),
                    new FuncIntervalAction(() => flyCanvas.RemoveChild(rewardView))));
            }

            var parallel = new Parallel(tasks);
            // End runs only after the awaited run returns; if the await throws, End is skipped.
            await parallel.StartActionAsync(_winPanelStates.FramePulse, token);
            parallel.End();
        }
    }
}
