/*
 * Wraps the game 970 bonus feature resource. The constructor lifts its doors and piggy nodes out
 * of the loaded root so a component can attach them elsewhere. Both nodes are then driven through
 * matching named states. InitializeFeature and DeinitializeFeature switch both nodes and the
 * remaining content on or off together.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Views;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Machines.Game970.Flow.Modules.WildReelsAnimation.Views
{
    [SlotResource(SlotPackages.Main, "bonus_feature.object", 970)]
    internal class AgentBaconDoorsAnimationView : SlotViewBase, IAgentBaconDoorsAnimationView
    {
        public ControlNode DoorsNode { get; }
        public ControlNode PiggyNode { get; }

        public AgentBaconDoorsAnimationView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
            DoorsNode = root.FindById<ControlNode>("doors_cont");
            // The node is detached in Deinitialize mode. InitializeFeature later calls Initialize
            // on it again.
            DoorsNode.RemoveFromParent(ComponentRemoveMode.Deinitialize);
            AddOwnership(DoorsNode);
            
            PiggyNode = root.FindById<ControlNode>("piggy_cont");
            PiggyNode.RemoveFromParent(ComponentRemoveMode.Deinitialize);
            AddOwnership(PiggyNode);
        }
        
        public Task CoverAsync(int wildReelsCount, string type)
        {
            // Both nodes move to the same state name built from type and count; for example, type
            // "x" with 3 reels gives close_x_3. The returned task finishes once both transitions
            // finish.
            return Task.WhenAll(new List<Task>
            {
                DoorsNode.ToStateAsync($"close_{type}_{wildReelsCount}"),
                PiggyNode.ToStateAsync($"close_{type}_{wildReelsCount}")
            });
        }

        public Task RevealAsync(int wildReelsCount, string type)
        {
            // Mirrors CoverAsync with the open_ prefix, so a matching pair of calls uses the same
            // type and count suffix.
            return Task.WhenAll(new List<Task>
            {
                DoorsNode.ToStateAsync($"open_{type}_{wildReelsCount}"),
                PiggyNode.ToStateAsync($"open_{type}_{wildReelsCount}")
            });
        }
        
        public void InitializeFeature()
        {
            DoorsNode.Initialize();
            PiggyNode.Initialize();
            Content.Initialize();
        }

        public void DeinitializeFeature()
        {
            // Each part is checked for IsDisposed, so calling this after disposal skips the parts
            // that are already gone.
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
