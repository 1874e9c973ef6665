/*
 * Places the doors and piggy parts of the wild-reels animation view into two holder containers in
 * the apparatus background, and takes them out again. AttachScene detaches both nodes first and
 * then reparents each one into the holder it finds by id. RemoveScene detaches only nodes that
 * currently have a parent. OnDispose removes the scene and then disposes both nodes and the view.
 */
using BB.MonosyneExt;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Views;
using BB.Slots.Machines.Game636.Flow.Modules.WildReelsAnimation.Views;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Machines.Game636.Flow.Modules.WildReelsAnimation.Components
{
    internal class PiggyBankHeistDoorsAnimationComponent : WildReelsAnimationComponent<PiggyBankHeistDoorsAnimationView>
    {
        private const string DoorsContainerId = "doors_holder";
        private const string PiggyContainerId = "piggy_holder";

        public PiggyBankHeistDoorsAnimationComponent(ISlotViewsFactory slotSceneFactory)
            : base(slotSceneFactory)
        {
        }

        public PiggyBankHeistDoorsAnimationView GetBonusFeature() => View;

        public override void AttachScene(IApparatus apparatus)
        {
            if (View != null)
            {
                // Detaching first means a repeated AttachScene moves the nodes instead of adding
                // them while they still have a parent.
                RemoveScene();

                var doorsContainer = apparatus.BackGroup.Container.FindById<ContainerNode>(DoorsContainerId);
                // If a holder is not found, the null-conditional call skips it and that node stays
                // detached.
                doorsContainer?.AddChild(View.DoorsNode);

                var piggyContainer = apparatus.BackGroup.Container.FindById<ContainerNode>(PiggyContainerId);
                piggyContainer?.AddChild(View.PiggyNode);
            }
        }

        public override void RemoveScene()
        {
            if (View.DoorsNode.HasParent())
            {
                View.DoorsNode.RemoveFromParent();
            }

            if (View.PiggyNode.HasParent())
            {
                View.PiggyNode.RemoveFromParent();
            }
        }

        protected override void OnDispose()
        {
            if (View != null)
            {
                // The nodes are taken out of their holders before they are disposed.
                RemoveScene();
                View.DoorsNode.DisposeIfNotNull();
                View.PiggyNode.DisposeIfNotNull();
                View.DisposeIfNotNull();
            }
        }
    }
}
