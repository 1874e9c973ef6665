/*
 * Supplies the experience widget's feature-specific view path, "experience.object", to the shared
 * resolver base, which is built with the VIP UI settings.
 */
using BB.Features.TopPanel.Widgets.Experience;
using BB.Features.VipUi;

namespace BB.Features.TopPanel.Widgets.Experience
{
    public class ExperienceWidgetViewPathResolver
        : WidgetViewPathResolverBase, IExperienceWidgetViewPathResolver
    {
        public ExperienceWidgetViewPathResolver(IVipUiSettings vipUiSettings) : base(vipUiSettings)
        {
        }
        
        protected override string GetFeatureViewPath()
        {
            return "experience.object";
        }
    }
}
