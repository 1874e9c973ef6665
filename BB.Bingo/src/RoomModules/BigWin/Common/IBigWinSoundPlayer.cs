using System;
using BB.Bingo.Common.Sounds;
using Monosyne;

namespace BB.Bingo.RoomModules.BigWin.Common
{
	/// <summary>
	/// Big win sound player.
	/// </summary>
	internal interface IBigWinSoundPlayer : IBingoSoundPlayer, IDisposable
	{
		/// <summary>
		/// Mutes room music.
		/// </summary>
		/// <param name="framePulse"></param>
		/// <returns></returns>
		IDisposable MuteRoomMusic(IFramePulse framePulse);
	}
}
