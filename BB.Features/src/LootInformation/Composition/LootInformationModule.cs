/*
 * Registers the loot-info services with the container. The button tooltip is externally owned, so
 * whoever resolves it must dispose it; the controller and content view are registered too.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.LootInformation.Composition
{
    public class LootInformationModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<ILootInfoTooltipWithButton, LootInfoTooltipWithButton>()
                .ExternallyOwned();

            builder.RegisterController<LootInfoController>();
            builder.RegisterContentView<ILootInfoTooltip, LootInfoTooltip>();
        }
    }
}
