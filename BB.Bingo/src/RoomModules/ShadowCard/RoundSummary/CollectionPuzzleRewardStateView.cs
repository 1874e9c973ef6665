/*
 * Round summary view for the collection puzzle win screen, bound to a scene resource. It places a
 * collection card view into a placeholder and drives the card container's state machine to show
 * and hide it. InitializeComponents finds the container and placeholder nodes that every other
 * member uses, so it has to run first. The placeholder's size and world position are exposed so
 * callers can size card views and start reward fly animations from the card.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Attributes.HotReload;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using PackageAttributes;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.ShadowCard.RoundSummary
{
    [SceneResource("builtin/bingo/round_summary", "coll_puzzle_win.object")]
    internal class CollectionPuzzleRewardStateView : RoundSummaryStateViewBase, ICollectionPuzzleRewardStateView
    {
        private ControlNode _coll_card_win;
        private ContainerNode _card_placeholder;
        private IReadOnlyCollection<ContainerNode> _coll_card_win_Star_element;

        public CollectionPuzzleRewardStateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        public Size CollectionRectSize => _card_placeholder.BoundingRect.Size();

        public Task ShowCollectionCardAsync(AbstractNode collectionView)
        {
            // Inscribe fits the view inside the placeholder's bounds in both directions, so a
            // larger or smaller view keeps its proportions. The returned task is the show event on
            // the card container.
            collectionView.Scale(_card_placeholder, StretchMode.Inscribe, StretchDirection.Both);
            _card_placeholder.AddChild(collectionView);
            return Coll_card_win_CollCardShow_Async(); 
        }

        public Task HideCollectionCardAsync()
        {
            return Coll_card_win_CollCardHide_Async();
        }

        public override bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point)
        {
            // The reward type is ignored. Every fly reward starts at the placeholder's current
            // world position, and the method always reports success.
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

        private void Coll_card_win_CollCardHide()
        {
            _coll_card_win.StateMachine.SendEvent("coll_card_hide");
        }

        private Task Coll_card_win_CollCardHide_Async()
        {
            return SendEventAsync(_coll_card_win, "coll_card_hide");
        }


        protected override void InitializeComponents()
        {
            // Lookups go from the root to the card container and then inside it, so the
            // placeholder must be a descendant of "coll_card_win".
            _coll_card_win = _rootNode.FindById<ControlNode>("coll_card_win");
            _card_placeholder = _coll_card_win.FindById<ContainerNode>("card_placeholder");
            _coll_card_win_Star_element = _coll_card_win.FindAllById<ContainerNode>("Star_element");

            base.InitializeComponents();

        }
    }
}
