// Stand-in for the Monosyne game engine: an action repeated until it is stopped.
namespace Monosyne.Actions.Interval
{
    /// <summary>Runs an action again and again until it is stopped.</summary>
    public class Repeat : RepeatInterval
    {
        public Repeat(AbstractIntervalAction action) : base(action)
        {
        }
    }
}
