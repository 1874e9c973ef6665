/*
 * Vehicle data stored through DB attributes: plain values, a folder of cards and two sub-objects,
 * plus eight bulk collections kept as typed objects in the Internal properties. Each bulk
 * collection is exposed to storage as a byte[] property whose getter calls ToBytes on the object
 * and whose setter replaces the object with the result of FromBytes. Because of this, the bytes
 * are rebuilt on every read.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace lornerex.NorvaBex.API.Interface
{
	public class VehicleData
	{
		/// <summary>
		/// Unlike the evaluation classes, Identity here has a setter.
		/// </summary>
		[DBIdentity]
		public string Identity { get; set; } = "VehicleData";

		[DB]
		public int BuildVersion { get; set; }

		[DB]
		public List<VehicleCompany> Companies { get; set; } = new();

		[DB]
		public DateTime LastVehicleDownload { get; set; } = DateTime.MinValue;

		[DBFolder]
		public List<VehicleCard> Cards { get; set; } = new();

		[DBObject]
		public VehicleEventsAndFaults EventsAndFaults { get; set; } = new();

		[DBObject]
		public VehicleTechnicalData TechnicalData { get; set; } = new();

		#region Internal properties used for packing and serialization

		#region JsonIgnore properties

		/// <summary>
		/// JsonIgnore keeps System.Text.Json from writing these objects, but the byte[] properties
		/// below are still serialized, as Base64 strings, so the JSON output carries the packed
		/// form.
		/// </summary>
		[JsonIgnore]
		public VehicleActivities DriverActivitiesInternal { get; set; } = new();
		
		[JsonIgnore]
		public VehicleActivities CoDriverActivitiesInternal { get; set; } = new();
		
		[JsonIgnore]
		public SpecificConditions SpecificConditionsInternal { get; set; } = new();
		
		[JsonIgnore]
		public GNSSPositions GNSSPositionsInternal { get; set; } = new();
		
		[JsonIgnore]
		public NationsAndRegions NationsAndRegionsInternal { get; set; } = new();
		
		[JsonIgnore]
		public SmallTimeIntervals DownloadedPeriodsInternal { get; set; } = new();
		
		[JsonIgnore]
		public VehicleOdometerValues OdometerValuesInternal { get; set; } = new();

		[JsonIgnore]
		public LoadUnloadOperations LoadUnloadOperationsInternal { get; set; } = new();

		#endregion

		[DBData]
		public byte[] DriverActivities { get => DriverActivitiesInternal.ToBytes(); set => DriverActivitiesInternal = VehicleActivities.FromBytes(value); }

		[DBData]
		public byte[] CoDriverActivities { get => CoDriverActivitiesInternal.ToBytes(); set => CoDriverActivitiesInternal = VehicleActivities.FromBytes(value); }

		/// <summary>
		/// The type is written out in full because the simple name SpecificConditions here would
		/// resolve to this byte[] property. The same holds for GNSSPositions, NationsAndRegions and
		/// LoadUnloadOperations.
		/// </summary>
		[DBData]
		public byte[] SpecificConditions { get => SpecificConditionsInternal.ToBytes(); set => SpecificConditionsInternal = lornerex.NorvaBex.API.Interface.SpecificConditions.FromBytes(value); }

		[DBData]
		public byte[] GNSSPositions { get => GNSSPositionsInternal.ToBytes(); set => GNSSPositionsInternal = lornerex.NorvaBex.API.Interface.GNSSPositions.FromBytes(value); }

		[DBData]
		public byte[] DownloadedPeriods { get => DownloadedPeriodsInternal.ToBytes(); set => DownloadedPeriodsInternal = SmallTimeIntervals.FromBytes(value); }

		[DBData]
		public byte[] NationsAndRegions { get => NationsAndRegionsInternal.ToBytes(); set => NationsAndRegionsInternal = lornerex.NorvaBex.API.Interface.NationsAndRegions.FromBytes(value); }

		[DBData]
		public byte[] OdometerValues { get => OdometerValuesInternal.ToBytes(); set => OdometerValuesInternal = VehicleOdometerValues.FromBytes(value); }

		[DBData]
		public byte[] LoadUnloadOperations { get => LoadUnloadOperationsInternal.ToBytes(); set => LoadUnloadOperationsInternal = lornerex.NorvaBex.API.Interface.LoadUnloadOperations.FromBytes(value); }

		#endregion
	}
}
