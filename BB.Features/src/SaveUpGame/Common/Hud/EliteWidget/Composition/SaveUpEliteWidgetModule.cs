/*
 * Registers the elite widget's creation command, its path resolver and its view with the
 * container. The view is marked ExternallyOwned, and SaveUpHudPresenter.Deinitialize disposes the
 * widget it receives.
 */
using BB.Features.Composition.Infra;
using BB.Features.SaveUpGame.Common.Hud.EliteWidget;
using BB.Features.SaveUpGame.Common.Hud.EliteWidget.Views;
using Ioc;

namespace BB.Features.SaveUpGame.Common.Hud.EliteWidget.Composition
{
    public class SaveUpEliteWidgetModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<ICreateSaveUpHudEliteWidgetCommand, CreateSaveUpHudEliteWidgetCommand>();
            builder.Register<ISaveUpEliteWidgetPathResolver, SaveUpEliteWidgetPathResolver>();

            builder.Register<ISaveUpHudEliteWidget, SaveUpHudEliteWidget>()
                .ExternallyOwned();
        }
    }
}
