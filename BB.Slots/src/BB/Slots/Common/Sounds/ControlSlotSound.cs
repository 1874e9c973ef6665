/*
 * Plays a sound through a control node's state machine by moving the node to named states for
 * play, stop, fade in and fade out. Play and Stop use ToState, while the fades use ToStateSafe
 * from the project's utilities. IsEmpty is always false, so callers treat this as a real sound.
 */
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Sounds
{
    public class ControlSlotSound : ISlotSound
    {
        private readonly ControlNode _musicNode;
        private readonly string _playState;
        private readonly string _stopState;
        private readonly string _fadeInState;
        private readonly string _fadeOutState;

        public bool IsEmpty => false;

        /// <summary>
        /// The four state names default to "play", "stop", "fade_in" and "fade_out", and the node's
        /// state machine must define the ones that get used.
        /// </summary>
        public ControlSlotSound(ControlNode musicNode, string playState = "play", string stopState = "stop",
            string fadeInState = "fade_in", string fadeOutState = "fade_out")
        {
            _musicNode = musicNode;
            _playState = playState;
            _stopState = stopState;
            _fadeInState = fadeInState;
            _fadeOutState = fadeOutState;
        }

        public void Play(bool restart = true)
        {
            // With restart set, the node is sent to the stop state before play, so a repeated Play
            // goes through stop first instead of requesting the play state again.
            if (restart)
            {
                Stop();
            }
            
            _musicNode.ToState(_playState);
        }

        public void Stop()
        {
            _musicNode.ToState(_stopState);
        }

        public void FadeOut()
        {
            _musicNode.ToStateSafe(_fadeOutState);
        }

        public void FadeIn()
        {
            _musicNode.ToStateSafe(_fadeInState);
        }
    }
}
