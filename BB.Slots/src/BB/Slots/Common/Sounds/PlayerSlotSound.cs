/*
 * Wraps a SoundPlayerNode as an ISlotSound. It has no real fading: FadeOut stops at once, and
 * FadeIn calls Play with its default restart, so the sound stops and starts again.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Sounds
{
    public class PlayerSlotSound: ISlotSound
    {
        private readonly SoundPlayerNode _soundNode;

        public bool IsEmpty => false;

        public PlayerSlotSound(SoundPlayerNode soundNode)
        {
            _soundNode = soundNode;
        }

        public void Play(bool restart = true)
        {
            // Stopping first means that, with restart, the node is told to stop before every play
            // call.
            if (restart)
            {
                Stop();
            }

            _soundNode.Play();
        }

        public void FadeOut()
        {
            Stop();
        }

        public void FadeIn()
        {
            Play();
        }

        public void Stop()
        {
            _soundNode.Stop();
        }
    }
}
