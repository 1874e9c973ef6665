/*
 * Wraps a priority sounds player built by an injected factory and maps tutorial round events onto
 * sound ids made from a prefix and a number, so ball 7 becomes "mc_7". Background music plays
 * under the single id "mc_music". It can be lowered by modal fades, which are counted per sound
 * id. Overlapping modals therefore fade the music down only once and bring it back only when the
 * last one is disposed. Dispose forwards to the wrapped player.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Features.FtueRound.Infrastructure;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.App.StandaloneTutorial.Infrastructure
{
    internal class StandaloneRoundSoundsPlayer : IStandaloneRoundSoundsPlayer
    {
        private readonly IPrioritySoundsPlayer _soundsPlayer;
        /// <summary>
        /// Counts open modal fades per sound id. An entry exists only while at least one fade
        /// handle for that id is undisposed.
        /// </summary>
        private readonly Dictionary<string, int> _modalFadeSoundsCountMap = new Dictionary<string, int>();

        public StandaloneRoundSoundsPlayer(Monosyne.Game game, ContainerNode containerNode,
            Func<Monosyne.Game, ContainerNode, IPrioritySoundsPlayer> soundsPlayerFactory)
        {
            _soundsPlayer = soundsPlayerFactory.Invoke(game, containerNode);
        }

        public void AddSoundsSceneByPriority(IContentView soundScene, int priority)
        {
            // The tag is built from the priority, so priority 2 gets "standalone_tutorial_2", and
            // two scenes with equal priority get the same tag.
            _soundsPlayer.AddSoundsSceneByPriority(soundScene, priority, $"standalone_tutorial_{priority}");
        }

        public void UnloadSoundsScenes()
        {
            _soundsPlayer.UnloadSoundsScenes();
        }
        
        public void PlayBingoBallSound(int ballNumber)
        {
            _soundsPlayer.PlaySound($"mc_{ballNumber}");
        }

        public void PlayWinBingoSound(int bingoPlace)
        {
            _soundsPlayer.PlaySound($"mc_place{bingoPlace}");
        }

        public void PlayBingosLeftSound(int bingosLeft)
        {
            _soundsPlayer.PlaySound($"mc_sfxLastBingos{bingosLeft}");
        }

        public void PlayUpdateXpProgressSound()
        {
            _soundsPlayer.PlaySound("mc_sfxSummaryTickUp");
        }
        
        public void StartRoomBackMusic()
        {
            _soundsPlayer.PlaySound("mc_music", true);
        }

        public void StopRoomBackMusic()
        {
            _soundsPlayer.StopSound("mc_music");
        }

        public IDisposable FadeRoomBackMusicModal(IFramePulse framePulse)
        {
            // Fades the music from volume 1 to 0.25 over 500. Disposing the returned handle fades
            // it back from 0.25 to 1 over the same duration, but only once no other fade on this
            // id is still open.
            return FadeSoundModal("mc_music", 1, 0.25f, 500, framePulse);
        }

        public void Dispose()
        {
            _soundsPlayer.Dispose();
        }
        
        private IDisposable FadeSoundModal(string id, float startVolume, float endVolume, int durationMs, IFramePulse framePulse)
        {
            return ProcessSoundModal(id, _modalFadeSoundsCountMap, (soundId) =>
            {
                _soundsPlayer.FadeSound(soundId, startVolume, endVolume, durationMs, framePulse);
            }, (soundId) =>
            {
                _soundsPlayer.FadeSound(soundId, endVolume, startVolume, durationMs, framePulse);
            });
        }
        
        /// <summary>
        /// Trace: the first call adds the id with count 1 and runs startAction, and a second call
        /// only raises the count to 2. Disposing one handle lowers it to 1 and does nothing else.
        /// Disposing the other lowers it to 0, removes the entry and runs endAction.
        /// </summary>
        private static IDisposable ProcessSoundModal(string id, Dictionary<string, int> soundsMap, Action<string> startAction,
            Action<string> endAction)
        {
            if (!soundsMap.ContainsKey(id))
            {
                soundsMap.Add(id, 1);
                startAction.Invoke(id);
            }
            else
            {
                soundsMap[id]++;
            }

            return new DisposableSource(() =>
            {
                if (--soundsMap[id] == 0)
                {
                    soundsMap.Remove(id);
                    endAction.Invoke(id);
                }
            });
        }
    }
}
