/*
 * Carries a single Visible flag that OptionalContentComponentBinder passes to SetupVisible to show
 * or hide the named content.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
    public class OptionalContentComponent : ComponentModel
    {
        public readonly bool Visible;

        public OptionalContentComponent(bool visible)
            : base(ComponentType.OptionalContent)
        {
            Visible = visible;
        }
    }
}
