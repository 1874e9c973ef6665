using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.BigWin.Announce
{
	/// <summary>
	/// Big win announce view interface.
	/// </summary>
	internal interface IBigWinAnnounceView : IContentView, IDisposableOwner
	{
		/// <summary>
		/// Plays.
		/// </summary>
		/// <param name="token"></param>
		/// <returns></returns>
		Task PlayAsync(CancellationToken token);
	}
}
