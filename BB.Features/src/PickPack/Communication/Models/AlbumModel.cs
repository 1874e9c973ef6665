/*
 * Read-only album data: its stages and the event-level rewards. The constructor stores both list
 * references as given, without null checks, so later changes to the caller's lists show through
 * here.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.PickPack.Communication.Dtos.GetData;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.Communication.Common.Model;

namespace BB.Features.PickPack.Communication.Models
{
	internal class AlbumModel
	{
		public readonly IReadOnlyList<StageModel> Stages;
		public readonly IReadOnlyList<RewardModel> EventRewards;

		public AlbumModel(IReadOnlyList<StageModel> stages,
						  IReadOnlyList<RewardModel> eventRewards)
		{
			Stages = stages;
			EventRewards = eventRewards;
		}
	}
}
