/*
 * Registers the experience widget's controller, view, view path resolver and rotation flag
 * settings with the container builder; only the view registration is marked ExternallyOwned.
 */
using BB.Features.Composition.Infra;
using Ioc;
using BB.Features.TopPanel.Widgets.Experience.Views;

namespace BB.Features.TopPanel.Widgets.Experience.Composition
{
    public class ExperienceModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            builder.RegisterController<ExperienceWidgetController>();
            builder.Register<IExperienceWidgetView, ExperienceWidgetView>().ExternallyOwned();
            builder.Register<IExperienceWidgetViewPathResolver, ExperienceWidgetViewPathResolver>();
            builder.Register<IExperienceWidgetRotationSettings, ExperienceWidgetRotationSettings>();
        }
    }
}
