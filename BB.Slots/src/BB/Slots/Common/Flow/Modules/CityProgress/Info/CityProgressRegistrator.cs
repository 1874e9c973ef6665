/*
 * Maps the two respin-unlock popup interfaces to their concrete views, so the module's popup
 * factory calls can resolve a view for each interface.
 */
using BB.Slots.Common.Flow.Modules.CityProgress.Components;
using BB.Slots.Common.Flow.Modules.CityProgress.Views;
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Info;

namespace BB.Slots.Common.Flow.Modules.CityProgress.Info
{
    internal class CityProgressRegistrator : DefaultModuleRegistrator<CityProgressModuleComponent>
    {
        public override void RegisterViews(SlotViewsRegistrar registrar)
        {
            registrar.RegisterView<INextLevelRespinUnlockPopup, NextLevelRespinUnlockPopup>();
            registrar.RegisterView<IRespinUnlockPopup, RespinUnlockPopup>();
        }
    }
}
