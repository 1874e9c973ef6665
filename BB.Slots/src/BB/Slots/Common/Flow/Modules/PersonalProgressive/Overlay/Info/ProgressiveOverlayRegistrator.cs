/*
 * Registers the overlay module's default services through the base registrator, then adds the
 * calculator that picks the reel cells that fly reward items.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Components;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Service;
using BB.Slots.Common.Info;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Info
{
    /// <summary>
    /// Registers the points calculator in addition to the default module services.
    /// </summary>
    internal class ProgressiveOverlayRegistrator : DefaultModuleRegistrator<ProgressiveOverlayModuleComponent>
    {
        public override void RegisterServices(SlotServiceRegistrar registrar)
        {
            // Calling the base first keeps the default registrations, and this override only adds
            // to them.
            base.RegisterServices(registrar);
            // Binds the interface that the remove node's constructor asks for.
            registrar.RegisterService<IProgressiveOverlayTransformPointsCalculator, ProgressiveOverlayTransformPointsCalculator>();
        }
    }
}
