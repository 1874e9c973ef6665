/*
 * Wraps one sound node and the first SoundPlayerNode found beneath it, forwarding play, stop,
 * pause, resume and volume to that node's player. The item tracks whether it is playing. When the
 * player reports that it has finished, the item clears its Playing and Looping flags and raises
 * PlayingFinished so its container can drop it. CloneItem builds a new node of the same kind with
 * the same sound name and id, so a second copy can play alongside the first.
 */
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.AudioPlayers;
using Monosyne.Components;
using Monosyne.Scene.V3;
using System;
using System.Linq;

namespace BB.Bingo.Common.Sounds
{
    internal class SoundItem
    {
        private readonly SoundPlayerNode _soundPlayerNode;

        /// <summary>
        /// Starts with an empty handler so the event can be raised without a null check.
        /// </summary>
        public event Action<SoundItem> PlayingFinished = a => { };

        public SoundItem(AbstractNode soundNode)
        {
            Node = soundNode;
            // The node must contain a SoundPlayerNode; otherwise this field is null and the
            // subscription below fails.
            _soundPlayerNode = soundNode.FindByType<SoundPlayerNode>().FirstOrDefault();
            Id = soundNode.Id;
            _soundPlayerNode.Player.PlayingFinished += OnPlayingFinished;
        }

        public string Id { get; }

        public AbstractNode Node { get; }

        public float Volume { set => _soundPlayerNode.SoundModel.Volume = value; }

        public bool Looping
        {
            get => _soundPlayerNode.Player.Looping;
            private set => _soundPlayerNode.Player.Looping = value;
        }

        /// <summary>
        /// Set by Play, and cleared by Stop or when playback finishes; Pause leaves it true.
        /// </summary>
        public bool Playing { get; private set; }

        public PlayerState PlayState => _soundPlayerNode.Player.State;

        public SoundItem CloneItem()
        {
            // Only SoundNode and StreamingNode players can be cloned; any other player type throws
            // AppException.
            var soundNode = _soundPlayerNode as SoundNode;
            if (soundNode != null)
            {
                var soundClone = new SoundNode(soundNode.Game, soundNode.ContentManager, Monosyne.Scene.ComponentLifeMode.None);
                soundClone.SoundPlayer.VoiceCategory = soundNode.Player.VoiceCategory;
                soundClone.SoundName = soundNode.SoundName;
                // The clone keeps the original's id, so stopping by id also reaches clones that
                // are playing.
                soundClone.Id = Id;

                return new SoundItem(soundClone);
            }

            var streamingNode = _soundPlayerNode as StreamingNode;
            if (streamingNode != null)
            {
                var streamClone = new StreamingNode(streamingNode.Game, streamingNode.ContentManager, Monosyne.Scene.ComponentLifeMode.None);
                streamClone.StreamingPlayer.VoiceCategory = streamingNode.StreamingPlayer.VoiceCategory;
                streamClone.SoundName = streamingNode.SoundName;
                streamClone.Id = Id;

                return new SoundItem(streamClone);
            }

            throw new AppException("Incorrect sound node");
        }

        public void Play(bool looping)
        {
            // Looping is set before Play so the player starts with the requested mode.
            Looping = looping;
            Playing = true;
            _soundPlayerNode.Player.Play();
        }

        public void Stop()
        {
            // The flags are cleared before the player is stopped.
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
            // The flags are cleared before subscribers run, so handlers already see a stopped
            // item.
            Reset();
            PlayingFinished(this);
        }

        private void Reset()
        {
            Playing = false;
            Looping = false;
        }
    }
}
