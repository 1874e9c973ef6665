/*
 * Supplies a slot machine's sounds by name, using SoundModelBase's slot-then-shared lookup and
 * per-name cache. Initialize must run before any getter, because it assigns the containers and
 * creates the caches, and it collects the numbered scatter lock sounds. Pools are created once per
 * name with CreateSoundPool and then hand out copies in rotation. GetReelStopSound takes its sound
 * from a "reel_stop" pool if one was created, and otherwise from a single cached sound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Sounds;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Sounds
{
    internal class MachineSoundModel : SoundModelBase, IMachineSoundModel
    {
        private ISlotSound[] _lockSounds;

        public override void Initialize(ContainerNode sharedSounds, ContainerNode slotSounds)
        {
            // The base call must come first, because GetSlotOrCommonNode below reads the
            // containers it assigns.
            base.Initialize(sharedSounds, slotSounds);
            var tmpSounds = new List<ISlotSound>();

            var index = 0;
            // Numbering stops at the first missing index: if scatter_lock_0 and scatter_lock_1
            // exist but scatter_lock_2 does not, only two sounds are kept, and scatter_lock_3 is
            // ignored.
            while (true)
            {
                var node = GetSlotOrCommonNode($"scatter_lock_{index}");
                if (node == null)
                {
                    break;
                }

                // A node that has neither a state machine nor a player still yields an
                // EmptySlotSound, so entries in the list can be empty.
                tmpSounds.Add(CreateSlotSound(node));
                index++;
            }

            // This keeps the array non-empty, so the clamping in GetScatterLockSound always has a
            // valid last element to fall back on.
            if (tmpSounds.Count == 0)
            {
                tmpSounds.Add(new EmptySlotSound());
            }

            _lockSounds = tmpSounds.ToArray();
        }

        public ISlotSound GetCustomSound(string name)
        {
            return GetCachedOrCreateSound(name);
        }

        public void CreateSoundPool(string name, int count)
        {
            var pool = CreatePool(name, count);
            if (CachedPools.ContainsKey(name))
            {
                // Each name may hold only one pool, so a second call with the same name throws.
                throw new Exception($"The pool for sound '{name}' is already created!");
            }
            CachedPools[name] = pool;
        }

        public ISlotSound GetSoundFromPool(string name)
        {
            // The dictionary indexer throws KeyNotFoundException if no pool was created for the
            // name.
            return CachedPools[name].GetNextSound();
        }

        public ISlotSound GetSpinMusic()
        {
            return GetCachedOrCreateSound("spin_music");
        }

        public ISlotSound GetBonusMusic()
        {
            return GetCachedOrCreateSound("bonus_music");
        }

        public ISlotSound GetScatterMusic()
        {
            return GetCachedOrCreateSound("scatter_music");
        }

        public ISlotSound GetMiniGameMusic(int index)
        {
            return GetCachedOrCreateSound($"minigame_{index}_music");
        }

        public ISlotSound GetWheelMusic()
        {
            return GetCachedOrCreateSound($"wheel_music");
        }

        public ISlotSound GetSymbolSound(int id)
        {
            return GetCachedOrCreateSound($"symbol_{id}");
        }

        public ISlotSound GetSymbolHitSound(int id)
        {
            return GetCachedOrCreateSound($"symbol_{id}_hit");
        }

        public ISlotSound GetNudgeSound(int index)
        {
            return GetCachedOrCreateSound($"nudge_{index}");
        }

        public ISlotSound GetNudgeSoundForReel(int reelIndex)
        {
            return GetCachedOrCreateSound($"nudge_for_reel_{reelIndex}");
        }

        public ISlotSound GetReelStartSound()
        {
            return GetCachedOrCreateSound("reel_start");
        }

        public ISlotSound GetReelStopSound(int index)
        {
            // Without a registered pool, every reel stop shares one cached sound, so a new play
            // restarts it. With a pool, successive stops get separate copies.
            if (!CachedPools.ContainsKey("reel_stop"))
            {
                return GetCachedOrCreateSound("reel_stop");
            }
            return GetSoundFromPool("reel_stop");
        }

        public ISlotSound GetSkillStopSound()
        {
            return GetCachedOrCreateSound($"skill_stop");
        }

        public ISlotSound GetScatterLockSound(int index)
        {
            // Indices past the end are clamped to the last sound. With three lock sounds, index 5
            // maps to 2. The index must not be negative.
            var actualIndex = index >= _lockSounds.Length ? _lockSounds.Length - 1 : index;
            return _lockSounds[actualIndex];
        }

        public ISlotSound GetScatterAnticipationSound()
        {
            return GetCachedOrCreateSound($"scatter_anticipation");
        }
    }
}
