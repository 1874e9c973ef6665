/*
 * Indexes the container nodes under each child of a sound scene by id and tracks which of them are
 * playing. A play request starts the indexed sound, restarts it, starts a clone beside it, or is
 * ignored, depending on the priority and multiple-play flags. Items are subscribed to
 * PlayingFinished while they are listed as playing. When an item finishes, it is removed from the
 * list, and a clone is also detached from the scene. Dispose detaches the whole scene and disposes
 * it.
 */
using BB.Assets;
using BB.Logging;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Linq;
using XLog;

namespace BB.Bingo.Common.Sounds
{
    internal class SoundsContainer : IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(SoundsContainer), LogCategory.Bingo);

        private readonly IContentView _soundsScene;

        protected readonly List<SoundItem> PlayingSounds = new List<SoundItem>();
        /// <summary>
        /// Clones made for overlapping playback stay here until they finish, when they are also
        /// removed from the scene.
        /// </summary>
        protected readonly List<SoundItem> ClonedSounds = new List<SoundItem>();
        /// <summary>
        /// Holds only original nodes, one per id; clones are never added here.
        /// </summary>
        protected readonly Dictionary<string, SoundItem> Sounds = new Dictionary<string, SoundItem>();

        public SoundsContainer(IContentView soundsScene, string tag)
        {
            _soundsScene = soundsScene;
            Tag = tag;

            foreach (var child in _soundsScene.Content.Children)
            {
                foreach (var soundNode in child.FindByType<ContainerNode>())
                {
                    // A node without an id could never be looked up, so it is logged and skipped.
                    if (soundNode.Id.IsNullOrEmpty())
                    {
                        Log.Error($"Sound with invalid Id has been found in a container with tag: {tag}.");
                        continue;
                    }

                    var soundItem = new SoundItem(soundNode);
                    // Only the first node with a given id is kept; later duplicates are logged and
                    // dropped.
                    if (Sounds.ContainsKey(soundItem.Id))
                    {
                        Log.Error($"Sound with Id \"{soundItem.Id}\" already exist in a container with tag: {tag}.");
                    }
                    else
                    {
                        Sounds.Add(soundItem.Id, soundItem);
                    }
                }
            }
        }

        public string Tag { get; }

        public bool PlaySound(string id, bool isLooping, bool isPlayPriority, bool isMultiplePlay)
        {
            // Returning false lets the priority player try the next container.
            if (!Sounds.TryGetValue(id, out SoundItem sound))
            {
                return false;
            }
            else if (sound.Playing)
            {
                if (isPlayPriority)
                {
                    Log.Trace($"Tag: {id} playing, new with priority");
                    // With the priority flag the running sound is stopped and the same item is
                    // started again from the beginning.
                    sound.Stop();
                }
                else if (isMultiplePlay)
                {
                    Log.Trace($"Tag: {id} playing, new with multiply play");
                    var soundClone = sound.CloneItem();
                    _soundsScene.AddChild(soundClone.Node);
                    ClonedSounds.Add(soundClone);
                    // From here on the clone is tracked and played, while the original keeps
                    // playing untouched.
                    sound = soundClone;
                }
                else
                {
                    // Without flags the call is ignored and the sound keeps playing.
                    Log.Trace($"Tag: {id} playing, no modifyers, ignoring");
                    return true;
                }
            }

            AddToPlayed(sound);

            LogSoundQueued(id);

            sound.Play(isLooping);

            return true;
        }

        public void StopSound(string id)
        {
            // FindAll collects the matches into a new list first, because RemoveFromPlayed changes
            // PlayingSounds during the loop. Clones share the id, so they stop too.
            var playedSounds = PlayingSounds.FindAll(sound => sound.Id == id);
            foreach (var sound in playedSounds)
            {
                RemoveFromPlayed(sound);
                sound.Stop();
            }
        }

        public void StopAll()
        {
            // The loop checks Count instead of using foreach because each step removes the current
            // item.
            while (PlayingSounds.Count > 0)
            {
                var sound = PlayingSounds.First();
                RemoveFromPlayed(sound);
                sound.Stop();
            }
        }

        public void PausePlayed()
        {
            PlayingSounds.ForEach(s => s.Pause());
        }

        public void ResumePlayed()
        {
            // Resume runs over a copy, so changes to PlayingSounds during resuming cannot break
            // the iteration.
            var playedSounds = new List<SoundItem>(PlayingSounds);
            playedSounds.ForEach(s => s.Resume());
        }

        public bool SetVolume(string id, float volume)
        {
            // Only the original indexed item is changed; clones playing under the same id keep
            // their current volume.
            if (Sounds.TryGetValue(id, out SoundItem sound))
            {
                sound.Volume = volume;
                return true;
            }

            return false;
        }

        public void Dispose()
        {
            // Detaches the scene from the root node that PrioritySoundsPlayer attached it to
            // before disposing it.
            if (_soundsScene.HasParent())
            {
                _soundsScene.RemoveFromParent();
            }

            _soundsScene.Dispose();
        }

        /// <summary>
        /// Runs when an item finishes. Original items stay in Sounds for reuse, while clones are
        /// removed from both the clone list and the scene.
        /// </summary>
        protected virtual void OnPlayingFinished(SoundItem item)
        {
            RemoveFromPlayed(item);

            if (ClonedSounds.Contains(item))
            {
                ClonedSounds.Remove(item);
                _soundsScene.RemoveChild(item.Node);
            }
        }

        protected void AddToPlayed(SoundItem sound)
        {
            PlayingSounds.Add(sound);
            // The matching unsubscribe happens in RemoveFromPlayed.
            sound.PlayingFinished += OnPlayingFinished;
        }

        protected void RemoveFromPlayed(SoundItem sound)
        {
            sound.PlayingFinished -= OnPlayingFinished;
            PlayingSounds.Remove(sound);
        }

        private void LogSoundQueued(string id)
        {
            // Counts the audio system's managed voices by state for trace output only; playback
            // does not depend on this.
            var soundNodes = _soundsScene.Content.Game.AudioSupport.VoiceManager.ManagedVoices;
            Log.TraceFormat("Tag: {0} going to play. Current sounds: active {1}, paused {2}, stopped {3}",
                                    id,
                                    soundNodes.Count(w => w.State == Monosyne.Audio.SourceVoiceState.Playing),
                                    soundNodes.Count(w => w.State == Monosyne.Audio.SourceVoiceState.Paused),
                                    soundNodes.Count(w => w.State == Monosyne.Audio.SourceVoiceState.Stopped));
        }
    }
}
