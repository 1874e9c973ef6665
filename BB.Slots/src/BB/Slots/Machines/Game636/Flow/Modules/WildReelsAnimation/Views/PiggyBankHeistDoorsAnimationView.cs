/*
 * Wild-reels cover view, loaded from the bonus feature object resource, whose scene is split into
 * two nodes that can be placed separately. The constructor pulls the doors and piggy nodes out of
 * the loaded root and registers them with the view, so a component can put them into other
 * containers. Cover and reveal drive both nodes to the same numbered state at the same time. The
 * initialize and deinitialize pair handles both nodes together with the rest of the content.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Views;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using Component = Monosyne.Components.GameComponent;

namespace BB.Slots.Machines.Game636.Flow.Modules.WildReelsAnimation.Views
{
    [SlotResource(SlotPackages.Main, "bonus_feature.object", 636)]
    internal class PiggyBankHeistDoorsAnimationView : SlotViewBase, IPiggyBankHeistDoorsAnimationView
    {
        public ControlNode DoorsNode { get; }

        public ControlNode PiggyNode { get; }

        public PiggyBankHeistDoorsAnimationView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {            
            DoorsNode = root.FindById<ControlNode>("doors_cont");
            // Immediate removal detaches the node at once, so it has no parent until a component
            // attaches it elsewhere; AddOwnership then registers the detached node with the view.
            DoorsNode.RemoveFromParent(ComponentRemoveMode.Immediate);
            AddOwnership(DoorsNode);

            PiggyNode = root.FindById<ControlNode>("piggy_cont");
            PiggyNode.RemoveFromParent(ComponentRemoveMode.Immediate);
            AddOwnership(PiggyNode);            
        }

        public Task CoverAsync(int wildReelsCount, string type)
        {            
            // The state name carries the wild reel count: with 2 wild reels cover uses close_2 and
            // reveal uses open_2, and the returned task finishes when both nodes reach that state.
            var state = $"close_{wildReelsCount}";

            return Task.WhenAll(DoorsNode.ToStateAsync(state), PiggyNode.ToStateAsync(state));
        }

        public Task RevealAsync(int wildReelsCount, string type)
        {            
            var state = $"open_{wildReelsCount}";

            return Task.WhenAll(DoorsNode.ToStateAsync(state), PiggyNode.ToStateAsync(state));
        }

        public void InitializeFeature()
        {
            DoorsNode.Initialize();
            PiggyNode.Initialize();
            Content.Initialize();
        }

        /// <summary>
        /// Each part is checked with IsDisposed before it is deinitialized, so calling this after
        /// disposal skips the parts that are already disposed.
        /// </summary>
        public void DeinitializeFeature()
        {
            if (!DoorsNode.IsDisposed)
            {
                DoorsNode.Deinitialize();
            }

            if (!PiggyNode.IsDisposed)
            {
                PiggyNode.Deinitialize();
            }
            
            if (!Content.IsDisposed)
            {
                Content.Deinitialize();
            }
        }
    }
}
