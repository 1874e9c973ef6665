/*
 * Sends each sound call to a group of sound players, one built per path the resolver returns, so
 * one sound id is played, stopped, faded or changed in volume on all of them together. Gallop
 * sounds are keyed by a puddle number. Dispose disposes every player in the group.
 */
using System;
using System.Linq;
using Monosyne;
using System.Threading.Tasks;

using BB.Bingo.Common.Sounds;

namespace BB.Bingo.RoomModules.HorseRace.Common
{
	using Utils;

	internal class HorseRaceSoundPlayer : IHorseRaceSoundPlayer, IBingoSoundPlayer, IDisposable
	{
		private readonly ICustomBingoSoundPlayer[] _soundPlayers;
		
		public HorseRaceSoundPlayer(
			IHorseRacePathResolver horseRacePathResolver,
			Func<string, ICustomBingoSoundPlayer> soundPlayerFactory)
		{
			string[] paths = horseRacePathResolver.ResolveSoundsPaths();

			// The array is built once here and never replaced; its order follows the resolved
			// paths.
			_soundPlayers = paths.Select(soundPlayerFactory).ToArray(paths.Length);
		}

		public async Task<bool> TryPlaySoundAsync(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false)
		{
			var tasks = _soundPlayers.Select(p => p.TryPlaySoundAsync(id, isLooping, isPlayPriority, isMultiplePlay)).ToArray(_soundPlayers.Length);

			// Every player is awaited before any Result is read, so Result does not block here; if
			// any player's task faults, WhenAll rethrows and nothing is returned.
			await Task.WhenAll(tasks);

			// True when at least one player played the sound; with no players the result is false.
			return tasks.Any(task => task.Result);
		}

		public void PlaySound(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false)
		{
			_soundPlayers.ForEach(p => p.PlaySound(id, isLooping, isPlayPriority, isMultiplePlay));
		}

		public void StopSound(string id)
		{
			_soundPlayers.ForEach(p => p.StopSound(id));
		}

		public void FadeSound(string id, float startVolume, float endVolume, float durationMs, IFramePulse framePulse)
		{
			_soundPlayers.ForEach(p => p.FadeSound(id, startVolume, endVolume, durationMs, framePulse));
		}

		public Task FadeSoundAsync(string id, float startVolume, float endVolume, float durationMs, IFramePulse framePulse)
		{
			return Task.WhenAll(_soundPlayers.Select(p => p.FadeSoundAsync(id, startVolume, endVolume, durationMs, framePulse)));
		}

		public void SetVolume(string id, float volume)
		{
			_soundPlayers.ForEach(p => p.SetVolume(id, volume));
		}

		public void PlayUserParticipantMovementSound(int puddle)
		{
			// The gallop loops until StopUserParticipantMovementSound is called with the same
			// puddle, which builds the same id, for example "sound_gallop_2" for puddle 2.
			PlaySound($"sound_gallop_{puddle}", true);
		}

		public void StopUserParticipantMovementSound(int puddle)
		{
			StopSound($"sound_gallop_{puddle}");
		}

		public void Dispose()
		{
			_soundPlayers.ForEach(p => p.Dispose());
		}
	}
}
