/*
 * Game-config model holding a config class name and its raw data string; CustomGameConfigComponent
 * extends it with typed data.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
    public class GameConfigComponent : ComponentModel
    {
        public readonly string ConfigClass;
        public readonly string Data;

        public GameConfigComponent(string configClass, string data) : base(ComponentType.GameConfig)
        {
            ConfigClass = configClass;
            Data = data;
        }
    }
}
