/*
 * Feeds a slot registrations info provider to two registrars: framework components go to a
 * component registrar and services go to a service registrar.
 */
namespace BB.Slots.Common.Info
{
    internal interface ISlotComponentRegistrarComposer
    {
        void RegisterFrameworkComponents(AbstractSlotRegistrationsInfoProvider provider,
            SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar);

        void ConfigureServices(AbstractSlotRegistrationsInfoProvider provider, SlotServiceRegistrar registrar);
    }
}
