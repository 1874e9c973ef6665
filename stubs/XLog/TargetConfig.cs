// Replaces the XLog logging library's target configuration (stand-in written from the game's callers).
namespace XLog
{
    /// <summary>
    /// A target and the range of levels, both ends included, that it receives.
    /// </summary>
    public sealed class TargetConfig
    {
        // Fields, not properties: callers read Target by reflection as a declared field.
        public readonly LogLevel MinLevel;
        public readonly LogLevel MaxLevel;
        public readonly Target Target;

        public TargetConfig(LogLevel minLevel, LogLevel maxLevel, Target target)
        {
            MinLevel = minLevel;
            MaxLevel = maxLevel;
            Target = target;
        }

        public bool Accepts(LogLevel level)
        {
            return level >= MinLevel && level <= MaxLevel;
        }
    }
}
