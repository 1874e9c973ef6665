/*
 * Wraps a priority sounds player built by an injected factory and maps standalone round events to
 * sound ids. Some ids are fixed and others are built from ball numbers, bingo places or
 * remaining-bingo counts. Room music starts looping and is stopped by id. Modal fades share a
 * per-id counter map, so overlapping modals fade the music down once and bring it back up only
 * when the last one is released.
 */
using BB.Bingo.Common.Sounds;
using BB.Features;
using BB.Features.FtueRound.Infrastructure;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using ISoundsScene = BB.Assets.IContentView;

namespace BB.App.StandaloneRound.Infrastructure;

internal class StandaloneRoundSoundsPlayer : IStandaloneRoundSoundsPlayer
{
    private readonly IPrioritySoundsPlayer _soundsPlayer;
    /// <summary>
    /// Counts the open modal fade handles per sound id; an id stays in the map only while its count
    /// is above zero.
    /// </summary>
    private readonly Dictionary<string, int> _modalFadeSoundsCountMap = new();

    public StandaloneRoundSoundsPlayer(
        Game game,
        ContainerNode containerNode,
        Func<Game, ContainerNode, IPrioritySoundsPlayer> soundsPlayerFactory)
    {
        _soundsPlayer = soundsPlayerFactory(game, containerNode);
    }

    public void AddSoundsSceneByPriority(ISoundsScene soundScene, int priority)
    {
        // Registers each scene under a key derived from its priority; for example, priority 2
        // gives standalone_tutorial_2.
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
        return FadeSoundModal("mc_music", 1f, 0.25f, 500, framePulse);
    }

    public void Dispose()
    {
        _soundsPlayer.Dispose();
    }

    private IDisposable FadeSoundModal(string id, float startVolume, float endVolume, int durationMs,
        IFramePulse framePulse)
    {
        return ProcessSoundModal(
            id,
            _modalFadeSoundsCountMap,
            soundId => _soundsPlayer.FadeSound(soundId, startVolume, endVolume, durationMs, framePulse),
            soundId => _soundsPlayer.FadeSound(soundId, endVolume, startVolume, durationMs, framePulse));
    }

    /// <summary>
    /// Reference-counts modal effects per id. The first request runs startAction, and later
    /// requests only increment the count. The callback passed to DisposableSource decrements the
    /// count and, when it reaches zero, removes the id and runs endAction. Example: two modals fade
    /// the music from 1 to 0.25. Releasing the first leaves a count of 1 and changes nothing;
    /// releasing the second fades the music from 0.25 back to 1.
    /// </summary>
    private static IDisposable ProcessSoundModal(
        string id,
        Dictionary<string, int> soundsMap,
        Action<string> startAction,
        Action<string> endAction)
    {
        if (!soundsMap.ContainsKey(id))
        {
            soundsMap.Add(id, 1);

            startAction(id);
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

                endAction(id);
            }
        });
    }
}
