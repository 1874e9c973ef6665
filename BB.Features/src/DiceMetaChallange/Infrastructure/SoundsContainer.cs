/*
 * Indexes the sound nodes of a scene by id and plays, stops, pauses and resumes them by that id.
 * Items that are playing are kept in PlayingSounds, and their PlayingFinished event is hooked
 * while they stay there. When a sound that is already playing is requested again with the
 * multiple-play flag, a clone is added to the scene. The clone is dropped again once it finishes.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Logging;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Features.DiceMetaChallange.Infrastructure
{
    internal class SoundsContainer : ISoundsContainer
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(SoundsContainer), LogCategory.Bingo);
        
        protected readonly List<SoundItem> PlayingSounds = new List<SoundItem>();
        protected readonly List<SoundItem> ClonedSounds = new List<SoundItem>();
        protected readonly Dictionary<string, SoundItem> Sounds = new Dictionary<string, SoundItem>();

        public SoundsContainer(IContentView soundsScene, string tag)
        {
            SoundsScene = soundsScene;
            Tag = tag;
            foreach (var soundsNode in soundsScene.Content.Children)
            {
                // Every ContainerNode under each top-level child becomes a sound. Nodes with an
                // empty id are logged and skipped, and for duplicate ids the first one found is
                // kept.
                foreach (var soundNode in soundsNode.FindByType<ContainerNode>())
                {
                    if (soundNode.Id.IsNullOrEmpty())
                    {
                        Log.Error($"Sound with invalid Id has been found in a container with tag: {tag}.");
                        continue;
                    }
                    var sound = new SoundItem(soundNode);
                    if (Sounds.ContainsKey(sound.Id))
                    {
                        Log.Error($"Sound with Id \"{sound.Id}\" already exist in a container with tag: {tag}.");
                        continue;
                    }
                    Sounds.Add(sound.Id, sound);
                }
            }
        }

        public string Tag { get; }
        public IContentView SoundsScene { get; }

        public bool PlaySound(string id, bool isLooping, bool isPlayPriority, bool isMultiplePlay)
        {
            if (!Sounds.TryGetValue(id, out var sound))
            {
                return false;
            }
            // For a sound already playing, priority restarts the same item and multiple play
            // starts a clone alongside it. With neither flag, the same item is played again.
            if (sound.Playing)
            {
                if (isPlayPriority)
                {
                    sound.Stop();
                }
                else if (isMultiplePlay)
                {
                    sound = sound.CloneItem();
                    SoundsScene.AddChild(sound.Node);
                    ClonedSounds.Add(sound);
                }
            }
            AddToPlayed(sound);
            sound.Play(isLooping);
            return true;
        }

        public void StopSound(string id)
        {
            // FindAll returns a new list, so items can be removed from PlayingSounds inside this
            // loop.
            foreach (var sound in PlayingSounds.FindAll(sound => sound.Id == id))
            {
                RemoveFromPlaying(sound);
                sound.Stop();
            }
        }

        public void PausePlayed()
        {
            PlayingSounds.ForEach(s => s.Pause());
        }

        public void ResumePlayed()
        {
            PlayingSounds.ForEach(s => s.Resume());
        }

        protected virtual void OnPlayingFinished(SoundItem item)
        {
            RemoveFromPlaying(item);
            // Clones are removed from the scene once they finish, while original items stay in the
            // dictionary for reuse.
            if (ClonedSounds.Contains(item))
            {
                ClonedSounds.Remove(item);
                SoundsScene.RemoveChild(item.Node, ComponentRemoveMode.AddedComponentsWithDependencies);
            }
        }

        protected void AddToPlayed(SoundItem sound)
        {
            PlayingSounds.Add(sound);
            sound.PlayingFinished += OnPlayingFinished;
        }

        protected void RemoveFromPlaying(SoundItem sound)
        {
            sound.PlayingFinished -= OnPlayingFinished;
            PlayingSounds.Remove(sound);
        }
    }
}
