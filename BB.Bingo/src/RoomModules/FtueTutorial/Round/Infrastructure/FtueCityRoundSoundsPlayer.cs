/*
 * Adapts the bingo room sounds player for the tutorial round. Ball sounds are forwarded, and the
 * other sound names are built by appending the number, so bingoPlace 2 plays mc_place2 and
 * bingosLeft 3 plays mc_sfxLastBingos3.
 */
using System;
using BB.Bingo.Room.Common.Sounds;
using BB.Features.FtueRound.Infrastructure;
using Monosyne;

namespace BB.Bingo.RoomModules.FtueTutorial.Round.Infrastructure
{
	internal class FtueCityRoundSoundsPlayer : IFtueRoundSoundsPlayer
	{
		private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;

		public FtueCityRoundSoundsPlayer(IBingoRoomSoundsPlayer bingoRoomSoundsPlayer)
		{
			_bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
		}

		public void PlayBingoBallSound(int ballNumber)
		{
			_bingoRoomSoundsPlayer.PlayBingoBallSound(ballNumber);
		}

		public void PlayWinBingoSound(int bingoPlace)
		{
			_bingoRoomSoundsPlayer.PlaySound($"mc_place{bingoPlace}");
		}

		public void PlayBingosLeftSound(int bingosLeft)
		{
			_bingoRoomSoundsPlayer.PlaySound($"mc_sfxLastBingos{bingosLeft}");
		}

		public void PlayUpdateXpProgressSound()
		{
			_bingoRoomSoundsPlayer.PlaySound($"mc_sfxSummaryTickUp");
		}

		/// <summary>
		/// Passes fixed fade arguments to the room player and returns its disposable handle to the
		/// caller.
		/// </summary>
		public IDisposable FadeRoomBackMusicModal(IFramePulse framePulse)
		{
			return _bingoRoomSoundsPlayer.FadeRoomBackMusicModal(1, 0.25f, 500, framePulse);
		}
	}
}
