using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Bee.Common
{
	/// <summary>
	/// Bee module data converter interface.
	/// </summary>
	internal interface IBeeDataConverter
	{
		/// <summary>
		/// Coverts dto to BeeInfoModel.
		/// </summary>
		/// <param name="dto"></param>
		/// <returns></returns>
		BeeInfoModel ToInfoModel(BeeDto dto);

		/// <summary>
		/// Coverts dto to BeeMiniGameModel.
		/// </summary>
		/// <param name="dto"></param>
		/// <returns></returns>
		BeeMiniGameModel ToMiniGameModel(BeeDto dto);
	}
}
