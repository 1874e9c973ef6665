/*
 * Maps the jackpot win popup interface to its concrete popup class for the jackpot module, whose
 * component type is given to the default registrator.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Components;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Views;
using BB.Slots.Common.Info;

namespace BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Info
{
    /// <summary>
    /// Registers the jackpot win popup view for this module.
    /// </summary>
    internal class ProgressiveJackpotRegistrator : DefaultModuleRegistrator<ProgressiveJackpotModuleComponent>
    {
        /// <summary>
        /// Only view registration is overridden; the other registrations are left to the base
        /// registrator.
        /// </summary>
        public override void RegisterViews(SlotViewsRegistrar registrar)
        {
            registrar.RegisterView<IProgressiveJackpotWinPopup, ProgressiveJackpotWinPopup>();
        }
    }
}
