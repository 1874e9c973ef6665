using System.IO;
using BB.Bingo.RoomModules.DaubToCollect.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.DaubToCollect.Common
{
	internal static class DaubToCollectModuleDataConverter
	{
		/// <summary>
		/// Keeps the file name of the graphics package without its extension, e.g. "a/b.zip" becomes "b".
		/// </summary>
		public static DaubToCollectModel ToModel(this DaubToCollectDto dto)
		{
			return new DaubToCollectModel
			{
				ModName = Path.GetFileNameWithoutExtension(dto.gfx)
			};
		}
	}
}
