/*
 * Binds a meta-challenge dashboard node tree. It looks up the instruction text, the current, next
 * and max round texts and the round container's state holder. It also wraps the "round_rewards_ph"
 * container in a RewardsComponent, which is exposed as DashboardRewardsComponent. UpdateRound
 * writes the round numbers straight away. PlayRoundUpdateAnimationAsync stages them around the
 * container's animation state.
 */
using System.Threading.Tasks;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.MetaChallenge.Common.Views.Components
{
    public class MetaChallengeDashboardComponent : IMetaChallengeDashboardComponent
    {
        private readonly AbstractTextRendererNode _instructionsText;
        private readonly AbstractTextRendererNode _currentRoundText;
        private readonly AbstractTextRendererNode _nextRoundText;
        private readonly AbstractTextRendererNode _maxRoundText;
        private readonly IControlComponentHolder _roundContainerStates;

        public MetaChallengeDashboardComponent(AbstractNode componentRootNode)
        {
            // The instruction value text is searched inside the "instruction" node rather than
            // from the root, so it needs that parent to exist.
            _instructionsText = componentRootNode.FindById("instruction")
                .FindById<AbstractTextRendererNode>("value_tf");
            _currentRoundText = componentRootNode.FindById<AbstractTextRendererNode>("tf_round_current");
            _maxRoundText = componentRootNode.FindById<AbstractTextRendererNode>("tf_round");
            _nextRoundText = componentRootNode.FindById<AbstractTextRendererNode>("tf_round_next");
            // The round container is looked up as a state holder, so its "anim" state can be
            // awaited in PlayRoundUpdateAnimationAsync.
            _roundContainerStates = componentRootNode.FindById<IControlComponentHolder>("tf_round_cont");
            DashboardRewardsComponent = new RewardsComponent(componentRootNode.FindById<ContainerNode>("round_rewards_ph"));
        }

        public IRewardsComponent DashboardRewardsComponent { get; }

        public void SetInstructionsText(string instructions)
        {
            _instructionsText.SetText(instructions);
        }

        /// <summary>
        /// Sets current and max with no animation and leaves the next-round text as it was. Both go
        /// through ToCommaSeparatedString, the same formatting the animated path uses.
        /// </summary>
        public void UpdateRound(int current, int max)
        {
            _currentRoundText.SetText(current.ToCommaSeparatedString());
            _maxRoundText.SetText(max.ToCommaSeparatedString());
        }

        /// <summary>
        /// The next text gets the new round before the animation, and the current and max texts
        /// change only once the "anim" state has finished, so the old round and max show during
        /// the animation.
        /// </summary>
        public async Task PlayRoundUpdateAnimationAsync(int current, int max)
        {
            _nextRoundText.SetText(current.ToCommaSeparatedString());
            // The caller's await finishes only after these text updates run, so the returned task
            // covers the whole animation.
            await _roundContainerStates.ToStateAsync("anim");
            _currentRoundText.SetText(current.ToCommaSeparatedString());
            _maxRoundText.SetText(max.ToCommaSeparatedString());
        }
    }
}
