/*
 * Stands in when no usable sound node exists: every method does nothing, and IsEmpty returns true
 * so callers can detect it.
 */
namespace BB.Slots.Common.Sounds
{
    public class EmptySlotSound : ISlotSound
    {
        public bool IsEmpty => true;

        public void Play(bool restart = true)
        {
            
        }

        public void Stop()
        {
            
        }

        public void FadeOut()
        {
            
        }

        public void FadeIn()
        {
            
        }
    }
}
