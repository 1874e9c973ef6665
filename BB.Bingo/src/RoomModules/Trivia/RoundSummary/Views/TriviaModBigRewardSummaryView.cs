/*
 * Summary screen view for a big trivia credits reward, bound by its attribute to the
 * summary_credits scene object. Playing it first triggers the big reward sound through the Trivia
 * mod's sound player and then runs the base class's shared play state. InitializeComponents fills
 * the node fields. FlyOutEventContainer points the base class's fly_out listener at the
 * summary_credits control.
 */
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.RoundSummary.Views {
#pragma warning disable IDE0051 // Unused private members (auto-generated interface implementation)
    [PackageAttributes.SceneResource("external/features/bingo_modules/new_trivia_external/summary", "summary_credits.object")]
    internal class TriviaModBigRewardSummaryView : TriviaModSummaryRewardViewBase, ITriviaModBigRewardSummaryView {
        private const string SoundId = "sound_summary_big_reward";
        private readonly IBingoSoundPlayer _soundPlayer;
        
        public TriviaModBigRewardSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IFeatureModsSoundPlayerProvider modSoundPlayerProvider) : base(rootNode, contentManager) {
            // The player is resolved once for the Trivia modifier and reused by every PlayAsync
            // call.
            _soundPlayer = modSoundPlayerProvider.Provide(BingoModifiers.Trivia);
        }
        
        /// <summary>
        /// The base constructor reads this property to attach its fly_out filter, so
        /// _summary_credits must already be assigned when that constructor runs.
        /// </summary>
        public override ContainerNode FlyOutEventContainer => _summary_credits;

        public override Task PlayAsync() {
            // The sound is triggered before the base play state begins.
            _soundPlayer.PlaySound(SoundId);
            return base.PlayAsync();
        }


        // auto-generated interface implementation 
        private ControlNode _summary_credits;
        private SpriteNode _icon;
        private ContainerNode _anounce_placeholder;
        private ContainerNode _start_placeholder;
        private IReadOnlyCollection<SpriteNode> _summary_credits_coin_0;
        /// <summary>
        /// These send the named event to the control's state machine; the _Async variants go
        /// through SendEventAsync and return its task.
        /// </summary>
        private void Summary_credits_Default() => _summary_credits.StateMachine.SendEvent("default");
        private Task Summary_credits_Default_Async() => base.SendEventAsync(_summary_credits,"default");
        private void Summary_credits_Play() => _summary_credits.StateMachine.SendEvent("play");
        private Task Summary_credits_Play_Async() => base.SendEventAsync(_summary_credits,"play");
        /// <summary>
        /// Looks up the child nodes under summary_credits by id before calling the base; coin_0
        /// collects every matching sprite, not just one.
        /// </summary>
        protected override void InitializeComponents() {
            _summary_credits = _rootNode.FindById<ControlNode>("summary_credits");
            _icon = _summary_credits.FindById<SpriteNode>("icon");
            _anounce_placeholder = _summary_credits.FindById<ContainerNode>("anounce_placeholder");
            _start_placeholder = _summary_credits.FindById<ContainerNode>("start_placeholder");
            _summary_credits_coin_0 = _summary_credits.FindAllById<SpriteNode>("coin_0");
            base.InitializeComponents();
        }
    }
#pragma warning restore IDE0051 // Unused private members
}
