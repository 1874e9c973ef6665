/*
 * Registers the VIP XP round summary pieces: the icon, state and fly views, the state, its factory
 * as a round summary states set factory, and the path resolver.
 */
namespace BB.Bingo.RoomModules.VipXp
{
    using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
    using RoundSummary;
    using RoundSummary.Views;
    using BB.Features.Composition.Infra;
    using Ioc;

    internal class VipXpModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {            
            builder.RegisterContentView<IVipXpIconView, VipXpIconView>();
            // Externally owned, so the container leaves disposal to their users; VipXpState
            // disposes the fly view itself.
            builder.Register<IVipXpStateView, VipXpStateView>().ExternallyOwned();
            builder.Register<IVipXpFlyRewardView, VipXpFlyRewardView>().ExternallyOwned();
            builder.Register<IRoundSummaryStatesSetFactory, VipXpStateFactory>();
            builder.Register<IVipXpStatePathResolver, VipXpStatePathResolver>();
            builder.Register<VipXpState>(); 
        }
    }
}
