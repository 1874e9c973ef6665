/*
 * Summary screen view for a trivia milestone prize, bound to the summary_prize scene object. It
 * keeps the shared reward view behavior and only names summary_prize as the node whose fly_out
 * events the base class listens for. Unlike the big reward view, it plays no sound.
 */
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.RoundSummary.Views {
#pragma warning disable IDE0051 // Unused private members (auto-generated interface implementation)
    [PackageAttributes.SceneResource("external/features/bingo_modules/new_trivia_external/summary", "summary_prize.object")]
    internal class TriviaModMilestoneRewardSummaryView : TriviaModSummaryRewardViewBase, ITriviaModMilestoneRewardSummaryView {
        public TriviaModMilestoneRewardSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IFeatureModsSoundPlayerProvider modSoundPlayerProvider) : base(rootNode, contentManager) {
        }
        
        /// <summary>
        /// The base constructor reads this to register its fly_out filter, so _summary_prize must
        /// already be found when that constructor runs.
        /// </summary>
        public override ContainerNode FlyOutEventContainer => _summary_prize;
        
        // auto-generated interface implementation 
        private ControlNode _summary_prize;
        /// <summary>
        /// These send default or play to the prize control's state machine, either directly or
        /// through SendEventAsync.
        /// </summary>
        private void Summary_prize_Default() => _summary_prize.StateMachine.SendEvent("default");
        private Task Summary_prize_Default_Async() => base.SendEventAsync(_summary_prize,"default");
        private void Summary_prize_Play() => _summary_prize.StateMachine.SendEvent("play");
        private Task Summary_prize_Play_Async() => base.SendEventAsync(_summary_prize,"play");
        protected override void InitializeComponents() {
            _summary_prize = _rootNode.FindById<ControlNode>("summary_prize");
            base.InitializeComponents();
        }
    }
#pragma warning restore IDE0051 // Unused private members
}
