/*
 * Scene-node bar view whose balance text, target node and state holder are found by id once, in
 * the constructor. It reports the target's world position as the flight destination, switches the
 * state holder for the show and target animations, writes the balance comma-separated, and looks
 * up the promo timer nodes on each request.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Vector2D = Monosyne.Vector2D;

namespace BB.Bingo.RoomModules.GemsCards.RoundProgressBar
{
    internal class GemsCardsRoundBarViewMobile : UiControl, IGemsCardsRoundBarView, IPromoTimerViewContainer
    {
        private const string ProgressTextNodeId = "tf_diamond_balance";
        private const string TargetNodeId = "target";
        private const string ShowStatesNodeId = "show_states";

        private const string TargetAnimStateId = "anim";
        private const string TargetStaticStateId = "static";

        private const string RootAnimShowStateId = "show";

        private readonly AbstractNode _targetNode;
        private readonly AbstractTextRendererNode _progressTextNode;
        private readonly IControlComponentHolder _rootAnimNode;

        public GemsCardsRoundBarViewMobile(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _progressTextNode = rootNode.FindById<AbstractTextRendererNode>(ProgressTextNodeId);
            _targetNode = rootNode.FindById(TargetNodeId);
            _rootAnimNode = rootNode.FindById<IControlComponentHolder>(ShowStatesNodeId);
        }

        /// <summary>
        /// Read on every access, so it follows the target's current transform rather than its
        /// position at construction.
        /// </summary>
        public Vector2D ProgressTargetWorldPosition => _targetNode.TransformModel.WorldTransform.Position;

        public void ShowAnimation()
        {
            _rootAnimNode.ToState(RootAnimShowStateId);
        }

        public void PlayTargetAnimation()
        {
            // Switching to the static state first means a repeated call moves between two states
            // rather than requesting the state that is already current.
            _rootAnimNode.ToState(TargetStaticStateId);
            _rootAnimNode.ToState(TargetAnimStateId);
        }

        public void SetProgress(int value)
        {
            _progressTextNode.SetText(value.ToCommaSeparatedString());
        }

        public bool TryGetPromoTimerView(out IPromoTimerView view)
        {
            // Each successful call wraps the found container in a new PromoTimerComponent.
            var container = Content.FindById<ContainerNode>("promo_timer");
            if (container != null)
            {
                view = new PromoTimerComponent(container);
                return true;
            }

            view = null;
            return false;
        }

        public bool TryGetPromoTimerHolder(out ContainerNode holder)
        {
            // Returns true only when the placeholder node exists in the content.
            holder = Content.FindById<ContainerNode>("promotimer_ph");
            return holder != null;
        }
    }
}
