using BB.Assets;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Bee.RoundSummary.Views
{
	/// <summary>
	/// Bee reward explosion state view interface.
	/// </summary>
	internal interface IBeeRewardExplosionStateView : IContentView, IDisposableOwner
	{
		/// <summary>
		/// Shows async.
		/// </summary>
		/// <returns></returns>
		Task ShowAsync();
	}
}
