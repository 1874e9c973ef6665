/*
 * Game-config model that adds a typed form of its data beside the raw string; the typed value can
 * be default.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
    public class CustomGameConfigComponent<TCustomData> : GameConfigComponent
    {
        public readonly TCustomData CustomData;

        public CustomGameConfigComponent(string configClass, string data, TCustomData customData) : base(configClass, data)
        {
            CustomData = customData;
        }
    }
}
