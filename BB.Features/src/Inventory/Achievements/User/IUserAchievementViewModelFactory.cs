/*
 * Declares a factory that converts one AchievementDto into a UserAchievementViewModel, returned
 * inside an OperationResult.
 */
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Inventory.Achievements.User.Models;
using Core;

namespace BB.Features.Inventory.Achievements.User
{
	public interface IUserAchievementViewModelFactory
	{
		public OperationResult<UserAchievementViewModel> Create(AchievementDto achievement);
	}
}
