/*
 * Registers the services this machine's scatter pick game needs by binding a pick-item view
 * factory and a collection-item builder to their interfaces.
 */
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;

using BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Builders;
using BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Factories;

namespace BB.Slots.Machines.Game900.Info
{
    //ReSharper disable once InconsistentNaming
    internal class ZalnoRiaCoveRegistrationInfoProvider : DefaultSlotRegistrationsInfoProvider
    {
        public ZalnoRiaCoveRegistrationInfoProvider(
            ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers)
            : base(statesConfigurator, composers)
        {
        }

        /// <summary>
        /// The base ConfigureServices is not called, so these two bindings are the only ones this
        /// override makes.
        /// </summary>
        protected override void ConfigureServices(SlotServiceRegistrar registrar)
        {
            registrar.RegisterService<IPickItemViewFactory, PickItemViewFactory>();
            registrar.RegisterService<ICollectionItemBuilder, CollectionItemBuilder>();
        }
    }
}
