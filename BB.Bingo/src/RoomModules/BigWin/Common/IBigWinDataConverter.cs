using BB.Bingo.RoomModules.BigWin.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.BigWin.Common
{
	/// <summary>
	/// Big win module data converter interface.
	/// </summary>
	internal interface IBigWinDataConverter
	{
		/// <summary>
		/// Coverts dto to BigWinInfoModel.
		/// </summary>
		/// <param name="bigWinDto"></param>
		/// <param name="bffDto"></param>
		/// <returns></returns>
		BigWinInfoModel ToInfoModel(BigWinDto bigWinDto, BffDto bffDto);
	}
}
