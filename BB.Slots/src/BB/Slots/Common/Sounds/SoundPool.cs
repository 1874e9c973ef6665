/*
 * Holds a fixed number of copies of one sound node and returns them in round-robin order, so plays
 * of the same sound that overlap can run on separate nodes. Each copy is a new SoundNode with the
 * original's sound name and voice category, added under the original's parent.
 */
using System.Collections.Generic;
using Monosyne;
using Monosyne.Scene;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Sounds
{
    public class SoundPool
    {
        private readonly List<ISlotSound> _sounds;
        private IEnumerator<ISlotSound> _enumerator;

        public SoundPool(SoundNode original, int copiesCount)
        {
            _sounds = new List<ISlotSound>(copiesCount);
            for (var i = 0; i < copiesCount; i++)
            {
                _sounds.Add(CreateSoundCopy(original));
            }
            // The list is never changed after this point, so the enumerator stays valid. It starts
            // before the first element, so the first call returns copy 0.
            _enumerator = _sounds.GetEnumerator();
        }

        public ISlotSound GetNextSound()
        {
            // When the enumerator runs past the end, it restarts from the beginning. With three
            // copies, calls return copies 0, 1, 2, 0, 1 and so on.
            if (!_enumerator.MoveNext())
            {
                _enumerator = _sounds.GetEnumerator();
                _enumerator.MoveNext();
            }

            return _enumerator.Current;
        }

        private ISlotSound CreateSoundCopy(SoundNode original)
        {
            // A null original, which happens when CreatePool found no SoundNode, makes every entry
            // an empty sound.
            if (original == null)
            {
                return new EmptySlotSound();
            }
            var copy = new SoundNode((Game) original.Game, original.ContentManager);
            copy.SoundPlayer.VoiceCategory = original.Player.VoiceCategory;
            copy.SoundName = original.SoundName;
            // The copy is attached next to the original, so it sits in the same part of the scene
            // tree.
            original.Parent.AddChild(copy);
            return new PlayerSlotSound(copy);
        }
    }
}
