/*
 * Holds current and previous jackpot info, a flag for whether jackpots exist, and an event that
 * passes two models when progress updates.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using System;

namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Services
{
	internal interface IJackpotsV2DataStorage
	{
		event Action<JackpotsV2Model, JackpotsV2Model> ProgressUpdated;

		bool HasJackpotsV2 { get; }
		JackpotsV2Model CurrentInfo { get; }
		JackpotsV2Model PrevInfo { get; }
	}
}
