/*
 * Sound lookup contract for a slot machine. Initialize receives a shared and a slot sound
 * container. The getters return ISlotSound instances by custom name, by kind of music, or by index
 * or id. Named pools hold several instances of one sound.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Sounds
{
    public interface IMachineSoundModel
    {
        void Initialize(ContainerNode sharedSounds, ContainerNode slotSounds);
        
        ISlotSound GetCustomSound(string name);
        /// <summary>
        /// Creates a pool of count sounds under name. GetSoundFromPool takes the same name.
        /// </summary>
        void CreateSoundPool(string name, int count);
        ISlotSound GetSoundFromPool(string name);
        ISlotSound GetSpinMusic();
        ISlotSound GetBonusMusic();
        ISlotSound GetScatterMusic();
        ISlotSound GetMiniGameMusic(int index);
        ISlotSound GetWheelMusic();
        ISlotSound GetSymbolSound(int id);
        ISlotSound GetSymbolHitSound(int id);
        /// <summary>
        /// The nudge sound is looked up by a plain index here, and by a reel index in the next
        /// getter.
        /// </summary>
        ISlotSound GetNudgeSound(int index);
        ISlotSound GetNudgeSoundForReel(int reelIndex);
        ISlotSound GetReelStartSound();
        ISlotSound GetReelStopSound(int index);
        ISlotSound GetSkillStopSound();
        ISlotSound GetScatterLockSound(int index);
        ISlotSound GetScatterAnticipationSound();
    }
}
