/*
 * Component model that carries one Visible flag, is typed OptionalContent, and is fixed at
 * construction.
 */
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Modules.OptionalContent.Components
{
    public class OptionalContentComponent : ComponentModel
    {
        public readonly bool Visible;

        public OptionalContentComponent(bool visible) : base(ComponentType.OptionalContent)
        {
            Visible = visible;
        }
    }
}
