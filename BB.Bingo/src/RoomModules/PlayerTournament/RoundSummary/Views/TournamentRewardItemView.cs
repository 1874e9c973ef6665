/*
 * Displays one reward row in the round summary: a source reward icon with its amount beside a
 * tournament reward icon with its points, inside an animated container driven by named
 * state-machine events. Callers configure it through chained With methods, each returning the same
 * instance. They then run ShowAsync, SwitchAsync and FadeOutAmountAsync, which send the appear,
 * anim and fade_out events and complete through SendEventAsync. The node fields are looked up in
 * InitializeComponents, so they must be set before any With or animation call.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary.Views
{
    /// <summary>
    /// Links this view to its scene object resource.
    /// </summary>
    [SceneResource("external/features/tournament/bingo_module/reward_item", "scene.object")]
    internal class TournamentRewardItemView : UiControl, ITournamentRewardItemView
    {
        /// <summary>
        /// Set only by WithSoundsView; SwitchAsync plays through it, so WithSoundsView must be
        /// called before switching.
        /// </summary>
        private ITournamentSoundsView _tournamentSoundsView;

        private ControlNode _reward_item_anim;
        private ContainerNode _reward_ph0;
        private MultilineBitmapTextNode _reward_amount0;
        private ColorCorrectionNode _reward_ph1;
        private MultilineBitmapTextNode _reward_amount1;

        public TournamentRewardItemView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Resolves the same reward_item_anim node that InitializeComponents stores in
            // _reward_item_anim, exposed as a plain node.
            ItemContainerNode = rootNode.FindById<AbstractNode>("reward_item_anim");
        }

        public AbstractNode ItemContainerNode { get; }

        /// <summary>
        /// World position of the source placeholder's local origin, found by transforming the zero
        /// vector.
        /// </summary>
        public Vector2D SourceRewardWorldPosition => _reward_ph0.CalculateLocalToWorld(Vector2D.Zero);

        public ITournamentRewardItemView WithSoundsView(ITournamentSoundsView tournamentSoundsView)
        {
            _tournamentSoundsView = tournamentSoundsView;
            // Ownership of the sounds view passes to this control through AddOwnership.
            AddOwnership(tournamentSoundsView);
            return this;
        }

        public ITournamentRewardItemView WithSourceReward(IContentView sourceReward, long sourceRewardAmount)
        {
            _reward_ph0.AddChild(sourceReward);
            _reward_amount0.SetText(sourceRewardAmount.ToCommaSeparatedString());
            return this;
        }

        public ITournamentRewardItemView WithTournamentReward(IContentView tournamentRewardIcon, long tournamentPointsAmount)
        {
            // The tournament icon is added with scaling but NoStretch, unlike the source reward,
            // which is added as a plain child.
            _reward_ph1.AddWithScaling(tournamentRewardIcon, Monosyne.Renderers.StretchMode.NoStretch);
            _reward_amount1.SetText(tournamentPointsAmount.ToCommaSeparatedString());
            return this;
        }

        public ITournamentRewardItemView WithStartWorldPosition(Vector2D startPoint)
        {
            // Converts the world start point into the parent's local space, so the content lands
            // on that point whatever the parent's transform.
            Content.TransformModel.Position = Content.Parent.CalculateWorldToLocal(startPoint);
            return this;
        }

        public Task SwitchAsync()
        {
            _tournamentSoundsView.PlaySound("tournament_summary_reward_sparkles");
            return Reward_item_anim_Anim_Async();
        }

        public Task FadeOutAmountAsync()
        {
            return Reward_item_anim_FadeOut_Async();
        }

        public Task ShowAsync()
        {
            return Reward_item_anim_Appear_Async();
        }

        /// <summary>
        /// Each state event has a variant that sends it straight to the state machine and an
        /// awaitable variant that goes through SendEventAsync.
        /// </summary>
        private void Reward_item_anim_Appear()
        {
            _reward_item_anim.StateMachine.SendEvent("appear");
        }

        private Task Reward_item_anim_Appear_Async()
        {
            return SendEventAsync(_reward_item_anim, "appear");
        }

        private void Reward_item_anim_Default()
        {
            _reward_item_anim.StateMachine.SendEvent("default");
        }

        private Task Reward_item_anim_Default_Async()
        {
            return SendEventAsync(_reward_item_anim, "default");
        }

        private void Reward_item_anim_Anim()
        {
            _reward_item_anim.StateMachine.SendEvent("anim");
        }

        private Task Reward_item_anim_Anim_Async()
        {
            return SendEventAsync(_reward_item_anim, "anim");
        }

        private void Reward_item_anim_FadeOut()
        {
            _reward_item_anim.StateMachine.SendEvent("fade_out");
        }

        private Task Reward_item_anim_FadeOut_Async()
        {
            return SendEventAsync(_reward_item_anim, "fade_out");
        }

        private void Reward_item_anim_FadeOut2()
        {
            _reward_item_anim.StateMachine.SendEvent("fade_out2");
        }

        private Task Reward_item_anim_FadeOut2_Async()
        {
            return SendEventAsync(_reward_item_anim, "fade_out2");
        }

        protected override void InitializeComponents()
        {
            _reward_item_anim = _rootNode.FindById<ControlNode>("reward_item_anim");
            _reward_ph0 = _reward_item_anim.FindById<ContainerNode>("reward_ph0");
            _reward_amount0 = _reward_item_anim.FindById<MultilineBitmapTextNode>("reward_amount0");
            _reward_ph1 = _reward_item_anim.FindById<ColorCorrectionNode>("reward_ph1");
            _reward_amount1 = _reward_item_anim.FindById<MultilineBitmapTextNode>("reward_amount1");

            // The base setup runs after this class's nodes are resolved.
            base.InitializeComponents();
        }
    }
}
