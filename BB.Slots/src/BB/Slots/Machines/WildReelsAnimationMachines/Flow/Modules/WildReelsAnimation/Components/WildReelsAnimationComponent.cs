/*
 * Owns the wild reels animation view and exposes it to the flow nodes through
 * IWildReelsAnimationProvider. The view is created from the slot views factory on initialize and
 * disposed on dispose. Between those two points, AttachScene adds the view to the scene's feature
 * container and RemoveScene detaches it. CoverAsync and RevealAsync forward to the view, or return
 * a completed task when there is no view, so callers can always await them.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Info;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Views;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Services;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Views;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Ioc;

namespace BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Components
{
    #pragma warning disable CS1591
    internal class WildReelsAnimationComponent<TView> :
        FrameworkSlotComponentBase,
        IWildReelsAnimationProvider
        where TView : class, IWildReelsAnimationView
    {
        private const string FeatureContainerId = "feature_placeholder";

        private readonly ISlotViewsFactory _slotSceneFactory;

        /// <summary>
        /// Null before OnInitialize runs; each member below tolerates a null view.
        /// </summary>
        protected TView View;

        public WildReelsAnimationComponent(ISlotViewsFactory slotSceneFactory)
        {
            _slotSceneFactory = slotSceneFactory;
        }

        protected override void OnInitialize()
        {
            View = _slotSceneFactory.Create<TView>();
        }

        protected override void OnDispose()
        {
            View.DisposeIfNotNull();
        }

        public virtual void AttachScene(IApparatus apparatus)
        {
            if (View != null)
            {
                // Get "feature_placeholder" and attach feature there, hax
                var featureContainer = apparatus.BackGroup.Container.FindById<ContainerNode>(FeatureContainerId);
                featureContainer.AddChild(View);
            }
        }

        public virtual void RemoveScene()
        {
            if (View != null && View.HasParent())
            {
                // The parent is captured before RemoveFromParent, because ownership of the view is
                // released from that parent after the view has been detached.
                var viewParent = View.Content.Parent;
                View.RemoveFromParent();
                viewParent.RemoveOwnership<TView>(View);
            }
        }

        public Task CoverAsync(int wildReelsCount, string type)
        {
            return View?.CoverAsync(wildReelsCount, type) ?? TaskUtils.CompletedTask;
        }

        public Task RevealAsync(int wildReelsCount, string type)
        {
            return View?.RevealAsync(wildReelsCount, type) ?? TaskUtils.CompletedTask;
        }
    }
    #pragma warning restore CS1591
}
