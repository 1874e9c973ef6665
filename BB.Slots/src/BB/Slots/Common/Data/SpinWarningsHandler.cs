/*
 * After a spin, checks that every reel id in the personal progressive frame's overlay reels exists
 * among the reel ids of the machine's apparati, and reports the missing ids through the error
 * handler. The report happens at most once per handler instance: code 659 is recorded in
 * _reportedWarnings, and later spins skip the check.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using Telrania.BB.Ioc.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Slots.Common.Data
{
	[BindSingleton]
	internal class SpinWarningsHandler : ISpinWarningsHandler
	{
		private readonly IErrorHandler _errorHandler;

		private readonly ISlotDataModelsHolder _dataModelsHolder;

		private readonly ISlotUserSession _userSession;

		private readonly List<int> _reportedWarnings = new List<int>();

		public SpinWarningsHandler(IErrorHandler errorHandler, ISlotDataModelsHolder dataModelsHolder, ISlotUserSession userSession)
		{
			_errorHandler = errorHandler;
			_dataModelsHolder = dataModelsHolder;
			_userSession = userSession;
		}

		public void CheckForWarnings(SpinResultModel model)
		{
			PersonalProgressiveFrameModel firstOfTypeOrDefault = model.Frames.GetFirstOfTypeOrDefault<PersonalProgressiveFrameModel>();
			// Spins without that frame, or whose frame has no overlay reels, are skipped.
			if (firstOfTypeOrDefault != null && firstOfTypeOrDefault.HasOverlayReels && !_reportedWarnings.Contains(659))
			{
				List<int> list = new List<int>();
				// Flattens the ReelIds of all apparati into one array; the select is an identity
				// projection.
				int[] array = (from a in _dataModelsHolder.MachineDataModel.Apparati.SelectMany((ApparatusModel a) => a.ReelIds)
					select a).ToArray();
				ReelSwapModel[] overlayReels = firstOfTypeOrDefault.OverlayReels;
				foreach (ReelSwapModel reelSwapModel in overlayReels)
				{
					int reelId = reelSwapModel.ReelId;
					if (!Array.Exists(array, (int i) => i == reelId))
					{
						list.Add(reelId);
					}
				}
				// Example: apparati reels 0 to 4 and overlay reels 2 and 7 give a list of [7], and
				// the message names reel 7.
				if (list.Count > 0)
				{
					string arg = string.Join(",", list);
					_errorHandler.Handle(new ReportableError(659, $"Can't find reels {arg} from overlay info for slot {_userSession.CityId}.", null));
					_reportedWarnings.Add(659);
				}
			}
		}
	}
}
