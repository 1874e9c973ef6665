// Stand-in for the Monosyne game engine: the settings of the listener that recognises a gesture (kept, not applied).
namespace Monosyne.Input
{
    public class GestureListener
    {
        /// <summary>Milliseconds a touch is held before the gesture starts.</summary>
        public int StartTime { get; set; }

        /// <summary>Distance a touch moves, relative to the screen, before the gesture starts.</summary>
        public float NormalizedThreshold { get; set; }
    }
}
