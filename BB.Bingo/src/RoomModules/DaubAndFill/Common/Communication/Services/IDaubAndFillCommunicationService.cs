/*
 * Describes a disposable service that exposes two HistoricalEventSource channels: one carrying
 * card config models and one carrying step models.
 */
using System;
using Core.Events;
using BB.Bingo.RoomModules.DaubAndFill.Common.Models;

namespace BB.Bingo.RoomModules.DaubAndFill.Common.Communication.Services
{
	public interface IDaubAndFillCommunicationService : IDisposable
	{
		HistoricalEventSource<DaubAndFillCardConfigsModel> DaubAndFillConfigsReceived { get; }
		HistoricalEventSource<DaubAndFillStepsModel> DaubAndFillStepsReceived { get; }
	}
}
