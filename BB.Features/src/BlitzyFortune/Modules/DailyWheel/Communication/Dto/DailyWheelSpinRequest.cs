/*
 * Spin request payload: the authenticated base request plus an array of string key/value context
 * maps.
 */
using System.Collections.Generic;
using BB.Features.Communication.Common.Model;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Dto {

	internal class DailyWheelSpinRequest : AuthenticatedRequest {
		public IReadOnlyDictionary<string, string>[] context;
	}
}
