/*
 * Wraps one sound node and its first SoundPlayerNode, tracks whether it is playing, and exposes
 * play, stop, pause and resume on the node's player. When the player finishes, the item clears its
 * flags and raises PlayingFinished with itself, so an owner can stop tracking it.
 */
using System;
using System.Linq;
using BB.Features.Utils;
using BB.Utils;
using Monosyne.AudioPlayers;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Infrastructure
{
    internal class SoundItem
    {
        private readonly SoundPlayerNode _soundPlayerNode;

        public SoundItem(AbstractNode soundNode)
        {
            Node = soundNode;
            // The node must contain a SoundPlayerNode, and only the first one found is used.
            _soundPlayerNode = soundNode.FindByType<SoundPlayerNode>().FirstOrDefault();
            Id = soundNode.Id;
            _soundPlayerNode.Player.PlayingFinished += OnPlayingFinished;
        }

        public string Id { get; }
        public AbstractNode Node { get; }
        public float Volume { set => _soundPlayerNode.SoundModel.Volume = value; }
        public bool Looping { get => _soundPlayerNode.Player.Looping; private set =>_soundPlayerNode.Player.Looping = value; }
        /// <summary>
        /// Set by Play and cleared by Stop or a finished playback; Pause and Resume leave it
        /// unchanged.
        /// </summary>
        public bool Playing { get; private set; }
        public PlayerState PlayState => _soundPlayerNode.Player.State;
        /// <summary>
        /// Starts with an empty handler, so Invoke needs no null check.
        /// </summary>
        public event Action<SoundItem> PlayingFinished = a => { };

        public SoundItem CloneItem()
        {
            // The clone gets its own node and player, so it can play while this item is still
            // playing.
            return new SoundItem(SoundUtils.CloneSoundNode(_soundPlayerNode));
        }

        public void Play(bool looping)
        {
            Looping = looping;
            Playing = true;
            _soundPlayerNode.Player.Play();
        }
        
        public void Stop()
        {
            Reset();
            _soundPlayerNode.Player.Stop();
        }
        
        public void Pause()
        {
            _soundPlayerNode.Player.Pause();
        }
        
        public void Resume()
        {
            _soundPlayerNode.Player.Resume();
        }

        public override string ToString()
        {
            return new ClassDescriptionBuilder().WithKeyValue("id", Id).Build();
        }

        private void OnPlayingFinished()
        {
            Reset();
            PlayingFinished.Invoke(this);
        }

        private void Reset()
        {
            Playing = false;
            Looping = false;
        }
    }
}
