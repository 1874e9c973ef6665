/*
 * Registers the Blitzy Birthday store promo with the container: the show command, the path
 * resolver, the popup behaviour strategy and the main animation view.
 */
using BB.Features.Composition.Infra;
using BB.Features.Resources.Dynamic;
using BB.Features.Store.MainPopup.BehaviourStrategies;
using BB.Features.Store.PromoEvents.BlitzyBirthday.Views;
using Ioc;

namespace BB.Features.Store.PromoEvents.BlitzyBirthday.Composition
{
    public class BlitzyBirthdayModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IShowBlitzyBirthdayStoreAnimationCommand, ShowBlitzyBirthdayStoreAnimationCommand>();
            // One resolver instance per lifetime scope serves both its own interface and
            // ICheckpointAssetsPathProvider.
            builder.Register<IBlitzyBirthdayPathResolver, BlitzyBirthdayPathResolver>()
                .As<ICheckpointAssetsPathProvider>()
                .InstancePerLifetimeScope();
            builder.Register<IStorePopupBehaviourStrategy, BlitzyBirthdayAnimationStorePopupBehaviourStrategy>();
            
            // The view is marked ExternallyOwned, and ShowBlitzyBirthdayStoreAnimationCommand
            // disposes every view it creates in its own finally block.
            builder.Register<IBlitzyBirthdayMainAnimationView, BlitzyBirthdayMainAnimationView>().ExternallyOwned();
        }
    }
}
