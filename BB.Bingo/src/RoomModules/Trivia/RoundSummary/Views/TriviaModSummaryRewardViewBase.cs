/*
 * Shared base for the trivia reward views on the summary screen. Its constructor installs a filter
 * on the container the derived class chooses; the filter matches string parameter events equal to
 * "fly_out" (ordinal comparison), and each match raises FlyOutPointActivated. Fly points come from
 * the start_placeholder and anounce_placeholder nodes whatever the reward type.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.RoundSummary.Views {
    internal abstract class TriviaModSummaryRewardViewBase : RoundSummaryPartialViewBase, ITriviaModSummaryRewardView {
        private readonly IControlComponentHolder? _rootStates;
        private readonly FlyRewardPointsComponent _flyRewardPointsComponent;

        public abstract ContainerNode FlyOutEventContainer { get; }

        public event Action FlyOutPointActivated = () => { };

        protected TriviaModSummaryRewardViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode, contentManager) {
            _rootStates = rootNode as IControlComponentHolder;
            _flyRewardPointsComponent = new FlyRewardPointsComponent(rootNode);

            var filter = new NodeEventCallbackFilter(
                e => e is ParamEvent<string> paramEvent && paramEvent.Param.Equals("fly_out", StringComparison.Ordinal));
            // The abstract property is dispatched to the derived class here, before derived
            // constructor bodies run, so the node it returns must already be set up at this point.
            FlyOutEventContainer.EventFilters.Add(filter);
            filter.EventPosted += OnFlyOutEventPosted;
        }

        public virtual Task PlayAsync() {
            // Unlike the container views, this assumes the root holds states; the null-forgiving
            // operator adds no check.
            return _rootStates!.ToStateAsync("play");
        }

        public bool TryGetFlyRewardAnouncePoint(RewardType type, out Vector2D point) {
            return _flyRewardPointsComponent.TryGetRewardPoint("anounce_placeholder", out point);
        }

        public bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point) {
            return _flyRewardPointsComponent.TryGetRewardPoint("start_placeholder", out point);
        }

        private void OnFlyOutEventPosted(Event e) {
            FlyOutPointActivated.Invoke();
        }
    }
}
