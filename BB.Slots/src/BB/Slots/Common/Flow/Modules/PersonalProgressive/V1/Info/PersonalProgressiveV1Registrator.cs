/*
 * Registers the V1 data repository for the module component under the repository interface and
 * also as a spin and slot data update collector.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.Common.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Components;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Services;
using BB.Slots.Common.Info;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Info
{
    /// <summary>
    /// Регистратор персонального прогрессивного ядра версии 1.
    /// </summary>
    internal class PersonalProgressiveV1Registrator : DefaultModuleRegistrator<PersonalProgressiveV1ModuleComponent>
    {
        /// <inheritdoc />
        public override void RegisterServices(SlotServiceRegistrar registrar)
        {
            // The As calls add the collector interfaces, so code that gathers spin or slot data
            // updates also reaches this repository.
            registrar
                .RegisterService<IPersonalProgressiveV1DataRepository, PersonalProgressiveV1DataRepository>()
                .As<ISpinDataUpdateCollector>()
                .As<ISlotDataUpdateCollector>();
        }
    }
}
