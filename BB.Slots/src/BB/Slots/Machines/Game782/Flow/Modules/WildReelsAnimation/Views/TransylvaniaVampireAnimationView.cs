/*
 * Wild-reels animation view that plays cover and reveal by moving one control, found by the id
 * anim_states, to its appear or disappear state.
 */
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;

namespace BB.Slots.Machines.Game782.Flow.Modules.WildReelsAnimation.Views
{
    [SlotResource(SlotPackages.Main, "bonus_feature.object", 782)]
    internal class TransylvaniaVampireAnimationView : SlotViewBase, ITransylvaniaVampireAnimationView
    {
        private readonly IControlComponentHolder _control;

        public TransylvaniaVampireAnimationView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
            // The control is looked up once here, and both animation methods reuse it.
            _control = root.FindById<IControlComponentHolder>("anim_states");
        }

        /// <summary>
        /// Both methods ignore the reel count and the type, so a cover looks the same whatever the
        /// number of wild reels.
        /// </summary>
        public Task CoverAsync(int wildReelsCount, string type)
        {
            return _control.ToStateAsync("appear");
        }

        public Task RevealAsync(int wildReelsCount, string type)
        {
            return _control.ToStateAsync("disappear");
        }
    }
}
