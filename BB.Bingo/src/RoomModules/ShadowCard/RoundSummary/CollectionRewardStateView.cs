/*
 * Binds the "coll_card_win.object" scene to the collection-card step of the round summary. It
 * finds its nodes by id, drives their state machines with named events, and exposes the card
 * area's size and position to the calling state. A caller places a card with
 * ShowCollectionCardAsync, which writes the card name, updates the title and parents the card view
 * under the placeholder before playing the show animation. HideCollectionCardAsync and
 * RevealCollectionCardAsync then play the matching animations. Each *_Async helper returns the
 * task from SendEventAsync for one event, and the plain variants send the same event without
 * waiting.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomModules.ShadowCard.RoundSummary
{
    [SceneResource("builtin/bingo/round_summary", "coll_card_win.object")]
    internal class CollectionRewardStateView : RoundSummaryStateViewBase, ICollectionRewardStateView
    {
        private ControlNode _coll_card_win;
        private ContainerNode _card_placeholder;
        private ControlNode _title;
        private RenderTargetNode _card_col_title;
        private TtfTextNode _card_name_txt;

        /// <summary>
        /// Reads the reveal duration from the "coll_card_reveal" state's enter action, so it always
        /// matches the scene data. This body dereferences _coll_card_win, so InitializeComponents
        /// must have assigned it before the constructor body runs.
        /// </summary>
        public CollectionRewardStateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            RevealAnimationDurationMs = _coll_card_win.StateMachine
                                                      .FindStateById("coll_card_reveal")
                                                      .EnterAction
                                                      .DurationInMilliseconds;
        }

        public float RevealAnimationDurationMs { get; }
        /// <summary>
        /// Reads the placeholder's current size on every access. Callers use it to size card views
        /// and fly animations.
        /// </summary>
        public Size CollectionRectSize => _card_placeholder.GetSize();

        /// <summary>
        /// The title "update" event is sent without awaiting. The card view is attached before the
        /// show animation starts, so it appears as part of that animation.
        /// </summary>
        public Task ShowCollectionCardAsync(AbstractNode colView, string name)
        {
            _card_name_txt.SetText(name);
            Title_Update();

            _card_placeholder.AddChild(colView);
            return Coll_card_win_CollCardShow_Async();
        }

        public Task HideCollectionCardAsync()
        {
            return Coll_card_win_CollCardHide_Async();
        }

        public Task RevealCollectionCardAsync(ColorCorrectionNode colView)
        {
            return Coll_card_win_CollCardReveal_Async();
        }

        /// <summary>
        /// Returns true for every reward type and uses the placeholder's world position, so all
        /// rewards fly out from the card area.
        /// </summary>
        public override bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point)
        {
            point = _card_placeholder.TransformModel.WorldTransform.Position;
            return true;
        }

        private void Coll_card_win_Default()
        {
            _coll_card_win.StateMachine.SendEvent("default");
        }

        private Task Coll_card_win_Default_Async()
        {
            return SendEventAsync(_coll_card_win, "default");
        }

        private void Coll_card_win_CollCardShow()
        {
            _coll_card_win.StateMachine.SendEvent("coll_card_show");
        }

        private Task Coll_card_win_CollCardShow_Async()
        {
            return SendEventAsync(_coll_card_win, "coll_card_show");
        }

        private void Coll_card_win_CollCardReveal()
        {
            _coll_card_win.StateMachine.SendEvent("coll_card_reveal");
        }

        private Task Coll_card_win_CollCardReveal_Async()
        {
            return SendEventAsync(_coll_card_win, "coll_card_reveal");
        }

        private void Coll_card_win_CollCardHide()
        {
            _coll_card_win.StateMachine.SendEvent("coll_card_hide");
        }

        private Task Coll_card_win_CollCardHide_Async()
        {
            return SendEventAsync(_coll_card_win, "coll_card_hide");
        }

        private void Title_Once()
        {
            _title.StateMachine.SendEvent("once");
        }

        private Task Title_Once_Async()
        {
            return SendEventAsync(_title, "once");
        }

        private void Title_Update()
        {
            _title.StateMachine.SendEvent("update");
        }

        private Task Title_Update_Async()
        {
            return SendEventAsync(_title, "update");
        }

        /// <summary>
        /// The lookups are chained, each searching inside the node found before it: coll_card_win
        /// holds card_placeholder and title, title holds card_col_title, and card_col_title holds
        /// card_name_txt. Reordering them would search a node that is still null. The base
        /// initialization runs after these fields are set.
        /// </summary>
        protected override void InitializeComponents()
        {
            _coll_card_win = _rootNode.FindById<ControlNode>("coll_card_win");
            _card_placeholder = _coll_card_win.FindById<ContainerNode>("card_placeholder");
            _title = _coll_card_win.FindById<ControlNode>("title");
            _card_col_title = _title.FindById<RenderTargetNode>("card_col_title");
            _card_name_txt = _card_col_title.FindById<TtfTextNode>("card_name_txt");
            base.InitializeComponents();
        }
    }
}
