/*
 * Pairs a blocked user's data with an avatar view model built at construction; BlockListDataModel
 * assigns RemoveAction so that it raises its RemoveUser event.
 */
using System;
using BB.Features.Chat.Moderation.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;

namespace BB.Features.Chat.Moderation
{
	public class BlockedUserViewModel
	{
		public readonly BlockedUserModel Model;
		public readonly UserAvatarViewModel AvatarModel;
		public Action RemoveAction;

		public BlockedUserViewModel(BlockedUserModel model, IUserAvatarViewModelFactory avatarViewModelFactory)
		{
			Model = model;
			AvatarModel = avatarViewModelFactory.Create(model.Avatar, 0);
		}
	}
}
