/*
 * Runs when new data holds both NudgeData and SpinResultData, and nudges reels one group at a time
 * in the dictionary's enumeration order. Each nudge plays a sound and is awaited before the next
 * one starts. Cancellation stops the loop once the current nudge returns, and the result reflects
 * the token state.
 */
namespace BB.Slots.Common.Flow.Modules.Nudge.Nodes
{
	using Graph;
	using Sounds;
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Threading.Tasks;
	using Common.Nodes;
	using Reels;
	using Reels.Units;
	using Spin.Data;
	using Data;

	internal class NudgeNode : IFlowNode<EmptyNodeResult>
	{
		private readonly IMachineSoundModel _soundModel;

		public static readonly FlowTaskSource<NudgeNode, EmptyNodeResult> TaskSource = FlowTaskSource<NudgeNode, EmptyNodeResult>
			.WithTask<GetNewDataNode, NewDataResult>(
				(s, a, p, t) => s.ExecuteAsync(a, p, t),
				NudgeInfoPresentPredicate);

		public NudgeNode(IMachineSoundModel soundModel)
		{
			_soundModel = soundModel;
		}

		private async Task<EmptyNodeResult> ExecuteAsync(
			IApparatus apparatus, NewDataResult newData, CancellationToken token)
		{
			NudgeData nudgeData = newData.Data.GetFirstOfType<NudgeData>();
			SpinResultData spinData = newData.Data.GetFirstOfType<SpinResultData>();

			IReelsUnit unit = apparatus.GetReelsUnit();
			Dictionary<int, int> dict = nudgeData.Nudges;
			foreach(var pair in dict)
			{
				int groupId = pair.Key;
				int count = pair.Value;
				int reelId = unit.GetReelIndexByCellGroupId(groupId);
				// A reel-specific nudge sound is used when one exists; otherwise a generic sound
				// is chosen by nudge size, so counts of -2 and 2 share one sound.
				ISlotSound sound = _soundModel.GetNudgeSoundForReel(groupId);
				if(sound.IsEmpty)
					_soundModel.GetNudgeSound(Math.Abs(count)).Play();
				else
					sound.Play();
				// Moves the reel by -count and targets the stop index shifted by count; for
				// example, count 2 with stop index 10 nudges by -2 toward index 12.
				await unit.NudgeReelAsync(groupId, -count, spinData.ReelStopIndexes[reelId] + count, token);
				if(token.IsCancellationRequested)
					break;
			}
			return EmptyNodeResult.FromTokenState(token);
		}

		private static bool NudgeInfoPresentPredicate(NewDataResult newData)
		{
			return newData.Data.IsPresent<NudgeData>() && newData.Data.IsPresent<SpinResultData>();
		}
	}
}
