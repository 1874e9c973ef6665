/*
 * Wraps the item animation node found by id "item_anim" and switches it between the default, pick
 * and promo pick states. Pick, PickPromo and Default change state at once. PickPromoAction instead
 * returns an interval action that changes to the promo pick state and waits, so it can sit in a
 * sequence, as the mini game view uses it for super picks.
 */
using BB.Assets;
using Monosyne.Content;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.LightsOn.MiniGame.Views
{
    internal class LightsOnItemAnimationView : UiControl, ILightsOnItemAnimationView
    {
        private const string ItemAnimationId = "item_anim";

        private const string DefaultState = "default";
        private const string PickState = "pick";
        private const string PickPromoState = "pick_promo";
        
        private readonly IControlComponentHolder _itemAnimationHolder;

        public LightsOnItemAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            // Breadth-first search by id; the loaded resource must contain this holder.
            _itemAnimationHolder = rootNode.BfSearch<IControlComponentHolder>(ItemAnimationId);
        }

        public void Pick()
        {
            _itemAnimationHolder.ToState(PickState);
        }

        public void PickPromo()
        {
            _itemAnimationHolder.ToState(PickPromoState);
        }

        public AbstractIntervalAction PickPromoAction()
        {
            return _itemAnimationHolder.ChangeStateAndWait(PickPromoState);
        }

        public void Default()
        {
            _itemAnimationHolder.ToState(DefaultState);
        }
    }
}
