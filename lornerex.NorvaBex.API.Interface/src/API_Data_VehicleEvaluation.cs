/*
 * Evaluation records for a vehicle, marked with DB attributes: VehicleEvaluation carries its own
 * Overview object of dates and message counters and a list of Message items, while
 * VehicleEvaluationContext keeps a parallel list of MessageContext items. Each class has a
 * get-only Identity that is fixed when the object is constructed.
 */
using System;
using System.Collections.Generic;

namespace lornerex.NorvaBex.API.Interface
{
	public class VehicleEvaluationOverview
	{
		[DBIdentity]
		public string Identity { get; } = "Overview";

		[DB]
		public DateTime LastVehicleDownload { get; set; } = DateTime.MinValue;

		[DB]
		public DateTime NextCalibrationDate { get; set; } = DateTime.MinValue;

		/// <summary>
		/// Starts at -1, unlike the three error counters below, which start at 0.
		/// </summary>
		[DB]
		public int UndocumentedOpenState { get; set; } = -1;

		/// <summary>
		/// Calling new() on an int yields 0, so all three error counters start at zero.
		/// </summary>
		[DB]
		public int ErrorsActive { get; set; } = new();

		[DB]
		public int ErrorsInprogress { get; set; } = new();

		[DB]
		public int ErrorsSolved { get; set; } = new();
	}

	public class VehicleEvaluation
	{
		[DBContext]
		public string? DBContext { get; set; }

		[DBIdentity]
		public string Identity { get; } = "Evaluation";

		/// <summary>The vehicle the evaluation belongs to, its key in the older core's evaluation table.</summary>
		[DB, DBTableKey]
		public string LicensePlate { get; set; }

		[DB]
		public DateTime Time { get; set; } = DateTime.MinValue;

		[DB]
		public int EvaluationVersion { get; set; } = new();

		[DB]
		public VehicleEvaluationState State { get; set; } = VehicleEvaluationState.UpToDate;

		[DBObject]
		public VehicleEvaluationOverview Overview { get; set; } = new();

		[DBFolder]
		public List<Message> Messages { get; set; } = new();
	}

	public class VehicleEvaluationContext
	{
		[DBContext]
		public string? DBContext { get; set; }

		[DBIdentity]
		public string Identity { get; } = "EvaluationContext";

		[DBFolder]
		public List<MessageContext> Messages { get; set; } = new();
	}
}
