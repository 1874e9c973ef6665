/*
 * Raises TextUpdated with a string-to-string dictionary of tooltip texts.
 */
using BB.Slots.Common.Flow.Modules.JackpotsV2.Services;
using System;
using System.Collections.Generic;

namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Services
{
	public interface IJackpotsV2TooltipTextService
	{
		event Action<Dictionary<string, string>> TextUpdated;
	}
}
