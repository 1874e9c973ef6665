using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.Bee.Common
{
	/// <summary>
	/// Bee info provider interface.
	/// </summary>
	internal interface IBeeInfoProvider : IModuleInfoProvider, ISkinInfoProvider
	{
		/// <summary>
		/// Info model.
		/// </summary>
		BeeInfoModel InfoModel { get; }

		/// <summary>
		/// Config.
		/// </summary>
		BeeConfig Config { get; set; }

		/// <summary>
		/// Mini game model.
		/// </summary>
		BeeMiniGameModel MiniGameModel { get; }
	}
}
