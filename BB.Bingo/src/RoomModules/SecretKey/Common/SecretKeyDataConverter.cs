/*
 * Extension methods that map secret-key server DTOs to models. The settings DTO becomes an info
 * model, and each door DTO becomes a pickable item with a converted reward.
 */
using System.Runtime.CompilerServices;
using BB.Bingo.RoomModules.SecretKey.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Rewards.Converters;

namespace BB.Bingo.RoomModules.SecretKey.Common
{
	internal static class SecretKeyDataConverter
	{
		public static SecretKeyInfoModel ToModel(this SecretKeyDto dto)
		{
			// ModName keeps only the gfx file name, without directory or extension. For example,
			// "a/b/red.png" gives "red".
			return new SecretKeyInfoModel(System.IO.Path.GetFileNameWithoutExtension(dto.gfx), dto.time_limit, dto.isHiddenMode);
		}

		public static SecretKeyPickableItemModel ToModel(this SecretKeyDoorDto dto)
		{
			return new SecretKeyPickableItemModel(dto.reward.ToModel(), dto.is_biggest_reward, dto.is_won);
		}
	}
}
