/*
 * Contract for one playable sound with play, stop and fade controls and an IsEmpty flag.
 */
namespace BB.Slots.Common.Sounds
{
    public interface ISlotSound
    {
        bool IsEmpty { get; }

        /// <summary>
        /// restart defaults to true.
        /// </summary>
        void Play(bool restart = true);
        void Stop();
        void FadeOut();
        void FadeIn();
    }
}
